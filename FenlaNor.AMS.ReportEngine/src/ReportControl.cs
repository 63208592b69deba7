/*
 * Reads and writes one report control as a "control" XML element, and can also build a control
 * from a form layout field. The XML constructor first gathers attributes into locals and
 * range-checks them, then copies them onto the public fields. It then walks the child elements and
 * hands each one to its own parser: colours, expressions, font, link data, a type-specific
 * definition, or nested panel controls. WriteXml does the reverse and leaves out each attribute or
 * child that equals the default the reader assumes. Paired _Parse and _ToString helpers map enum
 * values to their exact attribute strings. Visibility is stored as raw text, with a constant
 * result worked out eagerly and a dynamic expression parsed lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DalneTor.Core;
using DalneTor.Utilities;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using CoreAspect = FenlaNor.AMS.Metadata.Aspect;
using ControlDefinitionObject = System.Object;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// A mutable record of public fields describing one placed item in a report. The same instance
	/// can come from XML, from a layout field or from a bare type, and is saved back through
	/// WriteXml. ControlDefinition holds the one piece whose runtime type depends on Type.
	/// </summary>
	public sealed class ReportControl
	{
		//XML description
		public int LocationX;
		public int LocationY;
		/// <summary>
		/// When present, these position expressions are written and read as child elements
		/// alongside the plain LocationX and LocationY. The plain values are still required by the
		/// reader, which rejects negative locations.
		/// </summary>
		public ReportExpression LocationXExpression;
		public ReportExpression LocationYExpression;
		/// <summary>
		/// SizeX and SizeY must be greater than zero when read from XML. Type and all four geometry
		/// values are written unconditionally, so a saved control carries them even when they are
		/// zero.
		/// </summary>
		public int SizeX;
		public int SizeY;
		/// <summary>
		/// Size expressions are optional children. A literal expression with an empty string counts
		/// as absent when writing.
		/// </summary>
		public ReportExpression SizeXExpression;
		public ReportExpression SizeYExpression;
		/// <summary>
		/// Left is the default on both sides, so WriteXml emits alignX only for Right, Center or
		/// Justify.
		/// </summary>
		public ReportControlAlignmentX AlignX = ReportControlAlignmentX.Left;

		/// <summary>
		/// When one of these colour expressions is set, WriteXml writes the expression child
		/// instead of the matching Argb colour. The Argb value is then not saved at all, even if it
		/// was changed.
		/// </summary>
		public ReportExpression BackColorExpression = null;
		public ReportExpression BackColorHoverExpression = null;
		public ReportExpression ForeColorExpression = null;
		public ReportExpression ForeColorHoverExpression = null;
		public ReportExpression BorderColorExpression = null;

		/// <summary>
		/// The reader rejects negative widths and the writer emits only widths above zero. A width
		/// of 0 is therefore stored by leaving the attribute out.
		/// </summary>
		public int BorderWidthLeft = 0;
		public int BorderWidthTop = 0;
		public int BorderWidthRight = 0;
		public int BorderWidthBottom = 0;
		/// <summary>
		/// These are optional child elements that sit beside the integer widths, with the same
		/// empty-literal skip rule as the other expressions.
		/// </summary>
		public ReportExpression BorderWidthLeftExpression = null;
		public ReportExpression BorderWidthTopExpression = null;
		public ReportExpression BorderWidthRightExpression = null;
		public ReportExpression BorderWidthBottomExpression = null;
		/// <summary>
		/// Paddings follow the border-width rule: negative values are rejected on read, and only
		/// positive values are written.
		/// </summary>
		public int PaddingLeft = 0;
		public int PaddingTop = 0;
		public int PaddingRight = 0;
		public int PaddingBottom = 0;
		/// <summary>
		/// The four radii are filled from the legacy cornerRadius attribute first and then replaced
		/// per corner. WriteXml collapses them back to one attribute when all four are equal.
		/// </summary>
		public int CornerRadiusTopLeft = 0;
		public int CornerRadiusTopRight = 0;
		public int CornerRadiusBottomLeft = 0;
		public int CornerRadiusBottomRight = 0;

		//font
		public ReportFontXml Font = null;
		/// <summary>
		/// Written only when the expression is not an empty string literal. Nothing else here reads
		/// it.
		/// </summary>
		public ReportExpression FontSizeExpression = null;

		/// <summary>
		/// A cache for the parsed visibility expression. The VisibleExpressionRaw setter resets it
		/// to null, and GetVisibleExpressionDynamic fills it.
		/// </summary>
		private Expression _visibleExpressionDynamic = null;

		//expressions
		public ReportExpression Expression = null;

		//control definition
		public ControlDefinitionObject ControlDefinition = null;//type must match control type
		/// <summary>
		/// IsLocked and IsTextOverFlowEllipsis default to false and are written only when true.
		/// </summary>
		public bool IsLocked = false;
		public bool IsTextOverFlowEllipsis = false;
		/// <summary>
		/// ZIndex and TabOrder are written only when they are not zero, and a missing attribute
		/// reads as 0.
		/// </summary>
		public int ZIndex = 0;
		public int TabOrder = 0;
		/// <summary>
		/// Saved only when not zero. Like the other link settings, the value is stored here and is
		/// not interpreted in this class.
		/// </summary>
		public int ReportLayoutLinkDateEndOffset = 0;
		public bool ReportLayoutLinkSortByControlNameAscending = false;
		/// <summary>
		/// This can come from the deprecated linkedControl attribute, which holds a quoted name, or
		/// from the linkedControlExpression child. The child wins when both are present.
		/// </summary>
		public ReportExpression LinkedControlExpression = null;
		/// <summary>
		/// Both date styles start at default(ReportDateStyle). WriteXml compares them against that
		/// same default, together with their keys, when deciding whether to write them.
		/// </summary>
		public ReportDateStyle ReportLayoutLinkDateStartStyle;
		public ReportDateStyle ReportLayoutLinkDateEndStyle;

		//DartFish redirect control
		public Dictionary<string, string> DartFishValues = null;//key = Person attribute; value = DartFish attribute

		//tooltip
		public ReportExpression Tooltip = null;

		//link parameters
		public ReportExpression LinkParams = null;

		//For grid controls
		public DisplayMode DisplayMode = DisplayMode.None;
		/// <summary>
		/// UseCodeColors is read from the "usesCodeColors" attribute and written back only when
		/// true.
		/// </summary>
		public bool UseCodeColors = false;
		public bool CanScroll = false; //when displaying report in portal - allow scrollbars for an overflow canvas
		public bool IsHtml = false; //when displaying report in portal - render text as HTML vs. Plain Text (Maintains line breaks but not text formatting if false)

		/// <summary>
		/// Used by WriteXml to open the element. Panel children reuse the same element name, so
		/// nested controls are read by the same constructor.
		/// </summary>
		public const string ElementName = "control";

		//
		// Attribute names
		//
		
		const string _attributeName = "name";
		/// <summary>
		/// An empty name is not written, and a missing name attribute reads back as an empty string
		/// rather than null.
		/// </summary>
		public string Name = "";
		const string _attributeType = "type";
		/// <summary>
		/// None_ means the type is not set. The XML reader rejects it, and ControlType_ToString
		/// throws for it, so a control must have a real type before WriteXml is called.
		/// </summary>
		public ReportControlType Type = ReportControlType.None_;
		const string _attributeLocationX = "locationX";
		const string _attributeLocationY = "locationY";
		const string _attributeSizeX = "sizeX";
		const string _attributeSizeY = "sizeY";
		/// <summary>
		/// Besides naming the legacy expression attribute, this string is passed as the parameter
		/// name of every ArgumentOutOfRangeException thrown by the enum parsers and writers below.
		/// </summary>
		private const string _attributeValue_Legacy = "value";
		const string _attributeFormatString = "formatString";
		const string _attributeAlignX = "alignX";
		/// <summary>
		/// Read as an integer. The deprecated showBenchmark attribute below can also set this
		/// value.
		/// </summary>
		const string _attributeBenchmarkSetId = "benchmarkSetId";
		/// <summary>
		/// Only read, never written, so a file saved again carries the result as benchmarkSetId
		/// instead.
		/// </summary>
		const string _attributeShowBenchmark_Deprecated = "showBenchmark";
		const string _attributeBorderWidthLeft = "borderWidthLeft";
		const string _attributeBorderWidthTop = "borderWidthTop";
		const string _attributeBorderWidthRight = "borderWidthRight";
		const string _attributeBorderWidthBottom = "borderWidthBottom";
		const string _attributePaddingLeft = "paddingLeft";
		const string _attributePaddingTop = "paddingTop";
		const string _attributePaddingRight = "paddingRight";
		const string _attributePaddingBottom = "paddingBottom";
		private const string _attributeCornerRadius = "cornerRadius"; //adding this for legacy support
		private const string _attributeCornerRadiusTopLeft = "cornerRadiusTopLeft";
		private const string _attributeCornerRadiusTopRight = "cornerRadiusTopRight";
		private const string _attributeCornerRadiusBottomLeft = "cornerRadiusBottomLeft";
		private const string _attributeCornerRadiusBottomRight = "cornerRadiusBottomRight";
		/// <summary>
		/// 16777215 has a zero top byte, so WriteXml's alpha test skips it. BackColorHoverArgb and
		/// ForeColorHoverArgb likewise start with values that are not written.
		/// </summary>
		public int BackColorArgb = 16777215;
		public int BackColorHoverArgb = 16777215;
		/// <summary>
		/// ForeColorArgb and BorderColorArgb are compared against -16777216 exactly rather than by
		/// alpha. Only a value different from this default is written.
		/// </summary>
		public int ForeColorArgb = -16777216;
		public int ForeColorHoverArgb = 16777215;
		public int BorderColorArgb = -16777216;
		/// <summary>
		/// Holds raw expression text rather than a boolean. The setter turns it into the constant
		/// and dynamic forms.
		/// </summary>
		const string _attributeVisible = "visible";

		/// <summary>
		/// The raw text is kept as read so WriteXml can save it unchanged. "1" is both this default
		/// and the value WriteXml leaves out.
		/// </summary>
		private string _visibleExpressionRaw = "1";

		/// <summary>
		/// These start as if "1" had been parsed: always visible, with no dynamic expression. A
		/// control that never has VisibleExpressionRaw set returns null from
		/// GetVisibleExpressionDynamic.
		/// </summary>
		private bool _visibleExpressionConstant = true;

		/// <summary>
		/// Cleared only by the VisibleExpressionRaw setter. GetVisibleExpressionDynamic sets it
		/// again after one parse attempt.
		/// </summary>
		private bool _visibleExpressionParsed = true;

		/// <summary>
		/// FP.UnknownId marks no benchmark set. WriteXml skips it and GetReferences ignores it.
		/// </summary>
		public int BenchmarkSetId = FP.UnknownId;
		/// <summary>
		/// The XML constructor assigns null here when no formatString attribute is present.
		/// WriteXml treats null and empty alike and omits the attribute.
		/// </summary>
		public string FormatString = "";
		const string _attributeKeepTogether = "keepTogether";
		/// <summary>
		/// KeepTogether and CanGrow default to true, so they are written only when false.
		/// </summary>
		public bool KeepTogether = true;
		const string _attributeIsLocked = "isLocked";
		const string _attributeIsTextOverFlowEllipsis = "isTextOverFlowEllipsis";
		const string _attributeErrorText = "errorText";
		/// <summary>
		/// Free text copied from and back to the errorText attribute. It is written only when not
		/// empty.
		/// </summary>
		public string ErrorText = "";
		const string _attributeCanGrow = "canGrow";
		public bool CanGrow = true;
		const string _attributeNameTableMode = "nameTableMode";
		/// <summary>
		/// ResolvedValue is the default on both sides and is not written.
		/// </summary>
		public ReportExpressionNameTableMode NameTableMode = ReportExpressionNameTableMode.ResolvedValue;

		//
		// Script attribute names
		//

		const string _attributeAccessibilityName = "accessibilityName";
		/// <summary>
		/// A missing value is normalised to an empty string on read and omitted on write when
		/// empty.
		/// </summary>
		public string AccessibilityName = "";
		const string _attributeTabOrder = "tabOrder";
		const string _attributeReportLayoutLinkId = "reportLayoutLinkId";
		/// <summary>
		/// Each layout link id defaults to FP.UnknownId. The write rules differ between them: see
		/// the comment in WriteXml.
		/// </summary>
		public int ReportLayoutLinkId = FP.UnknownId;
		public int ConversationLayoutId = FP.UnknownId;
		const string _attributeConversationLayoutId = "conversationLayoutId";
		const string _attributeZIndex = "zIndex";


		const string _attributeAssessmentLayoutLinkId = "assessmentLayoutLinkId";

		/// <summary>
		/// Note that the attribute constant names and the field names of the person and
		/// person-session links are interleaved in this block. Each field pairs with the constant
		/// of its own name in the reader and writer.
		/// </summary>
		public int AssessmentLayoutLinkId = FP.UnknownId;
		const string _attributePersonLayoutLinkId = "personLayoutLinkId";
		public int PersonSessionLayoutLinkId = FP.UnknownId;
		const string _attributePersonSessionLayoutLinkId = "personSessionLayoutLinkId";
		public int PersonLayoutLinkId = FP.UnknownId;
		const string _attributeReportLayoutLinkDateEndOffset = "reportLayoutLinkDateEndOffset";

		/// <summary>
		/// Read through ReportItemLinkMode_Parse, which falls back to None instead of throwing, and
		/// written only when it is not None.
		/// </summary>
		public ReportItemLinkMode LinkMode = ReportItemLinkMode.None;
		const string _attributeReportLayoutLinkShowMode = "reportLayoutLinkShowMode";
		const string _attributeReportItemLinkMode = "reportItemLinkMode";

		/// <summary>
		/// The XML constructor replaces this list with a fresh one, and each linkFilter child is
		/// appended to it in document order.
		/// </summary>
		public List<LinkFilter> Filters = new List<LinkFilter>();

		/// <summary>
		/// Athletes is the default on both sides. "inherit" in XML maps to
		/// AssessmentDefaultShowMode.Unknown.
		/// </summary>
		public FenlaNor.AMS.Metadata.AssessmentDefaultShowMode ReportLayoutLinkShowMode = FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Athletes;
		const string _attributeAssessmentLayoutLinkDateStyle = "assessmentLayoutLinkDateStyle";

		/// <summary>
		/// The style and its key travel together as one attribute value. For example, a row binding
		/// on "X.Y" is saved as "daysBeforeRowBinding_X.Y".
		/// </summary>
		public ReportDateStyle AssessmentLayoutLinkDateStyle = ReportDateStyle.DaysBeforeDateNow;
		public string AssessmentLayoutLinkDateKey = "";
		const string _attributeReportLayoutLinkDateStartValue = "reportLayoutLinkDateStartValue";

		/// <summary>
		/// These start and end values are stored as plain text and are written only when not empty.
		/// </summary>
		public string ReportLayoutLinkDateStartValue = "";
		const string _attributeReportLayoutLinkDateEndValue = "reportLayoutLinkDateEndValue";

		public string ReportLayoutLinkDateEndValue = "";
		/// <summary>
		/// The start and end keys have no attributes of their own. ReportDateStyle_Parse fills them
		/// from the start and end style attributes, and ReportDateStyle_ToString writes them back.
		/// </summary>
		public string ReportLayoutLinkDateStartKey = "";
		public string ReportLayoutLinkDateEndKey = "";
		const string _attributeReportLayoutLinkCurrentGroupMembersOnly = "reportLayoutLinkCurrentGroupMembersOnly";

		/// <summary>
		/// Tri-state values stored as "1", "0" or "inherit". Inherit is the default and is not
		/// written.
		/// </summary>
		public CurrentGroupMembersOnly ReportLayoutLinkCurrentGroupMembersOnly = CurrentGroupMembersOnly.Inherit;
		const string _attributeReportLayoutLinkIncludeSubGroupMembers = "reportLayoutLinkIncludeSubGroupMembers";

		public CurrentGroupMembersOnly ReportLayoutLinkIncludeSubGroupMembers = CurrentGroupMembersOnly.Inherit;
		const string _attributeReportLayoutLinkIncludeSubGroups = "reportLayoutLinkIncludeSubGroups";

		public CurrentGroupMembersOnly ReportLayoutLinkIncludeSubGroups = CurrentGroupMembersOnly.Inherit;
		const string _attributeReportLayoutLinkSortByControlName = "reportLayoutLinkSortByControlName";

		/// <summary>
		/// The XML constructor leaves this null when the attribute is absent. The ascending flag is
		/// saved only while this name is non-empty.
		/// </summary>
		public string ReportLayoutLinkSortByControlName = "";
		const string _attributeReportLayoutLinkSortByControlNameAscending = "reportLayoutLinkSortByControlNameAscending";
		const string _attributeLinkedControl_deprecated = "linkedControl";

		/// <summary>
		/// Filled from linkCondition children in document order, and written back before the colour
		/// children.
		/// </summary>
		public List<LinkCondition> FormulaConditionByBreakdownType = new List<LinkCondition>();
		const string _attributeFilters= "filters";
		/// <summary>
		/// Keeps its initialiser when read from XML. environmentVariable children are appended to
		/// it, and null entries are skipped on write.
		/// </summary>
		public List<EnvironmentVariable> EnvironmentData = new List<EnvironmentVariable>();
		const string _attributeReportLayoutLinkDateStartStyle = "reportLayoutLinkDateStartStyle";
		const string _attributeReportLayoutLinkDateEndStyle = "reportLayoutLinkDateEndStyle";
		const string _attributeLinkPerson = "linkPerson";

		/// <summary>
		/// Stored and written as plain text, only when not empty.
		/// </summary>
		public string LinkPerson = "";

		const string _attributeDartFishValues = "dartFishValues";
		/// <summary>
		/// Separates both the pairs and the key from the value in the dartFishValues attribute, so
		/// keys and values cannot themselves contain it.
		/// </summary>
		const char _dartfishValuesSep = '|';
		const string _attributeDartFishChannel = "dartFishChannel";

		/// <summary>
		/// Written only when not empty. A missing attribute reads as an empty string.
		/// </summary>
		public string DartFishChannel = "";
		const string _attributeLinkValue = "attributeLinkValue";

		public string LinkValue = "";
		/// <summary>
		/// Only read, never written. Its text becomes a literal Tooltip if no tooltip child is
		/// present.
		/// </summary>
		const string _attributeTooltipValue_deprecated = "tooltipValue";
		const string _attributeDisplayMode = "displayMode";

		const string _attributeTooltipPlacement = "tooltipPlacement";
		/// <summary>
		/// Right is the default and is not written. Parsing accepts only "left", "right", "bottom"
		/// and "top".
		/// </summary>
		public ReportItemTooltipPlacement TooltipPlacement = ReportItemTooltipPlacement.Right;
		const string _attributeUseCodeColors = "usesCodeColors";
		const string _attributeCanScroll = "canScroll";
		const string _attirbuteIsHtml = "isHtml";

		/// <summary>
		/// None has no XML name. The parser and the writer both lack a case for it, so WriteXml
		/// writes editMode only when it is not None.
		/// </summary>
		public ReportItemEditMode EditMode = ReportItemEditMode.None;
		const string _attributeEditMode = "editMode";
		/// <summary>
		/// AspectFit is the default and is not written. Other values round-trip through "fill" and
		/// "aspectFill".
		/// </summary>
		public CoreAspect Aspect = CoreAspect.AspectFit;
		const string _attributeAspect = "aspect";

		//
		// Child element names
		//
		
		private const string _childFont = "font";
		/// <summary>
		/// The main expression child. The XML reader requires either this child or the legacy value
		/// attribute.
		/// </summary>
		private const string _childExpression = "expression";
		private const string _childBackColor = "backColor";
		private const string _childBackColorHover = "backColorHover";
		/// <summary>
		/// Each colour has a fixed-value child and an expression child. The reader accepts either
		/// form and the writer emits at most one of them.
		/// </summary>
		private const string _childBackColorExpression = "backColorExpression";
		private const string _childBackColorHoverExpression = "backColorHoverExpression";
		private const string _childForeColor = "foreColor";
		private const string _childForeColorHover = "foreColorHover";
		private const string _childForeColorExpression = "foreColorExpression";
		private const string _childForeColorHoverExpression = "foreColorHoverExpression";
		private const string _childBorderColor = "borderColor";
		private const string _childBorderColorExpression = "borderColorExpression";
		/// <summary>
		/// Read only to supply the data source for a binding built from the legacy value attribute.
		/// It is not written back.
		/// </summary>
		private const string _childDataSource_Legacy = "dataSource";
		private const string _childChartDefinition = "chartDefinition";
		private const string _childGaugeDefinition = "gaugeDefinition";
		private const string _childDataGridDefinition = "reportGrid";
		/// <summary>
		/// Same name as ElementName. Inside a panel, each such child is a nested control.
		/// </summary>
		private const string _childControlsDefinition = "control";
		private const string _childTooltip = "tooltip";

		/// <summary>
		/// These position, size and font-size expression children carry no other validation in this
		/// class.
		/// </summary>
		const string _childLocationXExpression = "locationXExpression";
		const string _childLocationYExpression = "locationYExpression";
		const string _childSizeXExpression = "sizeXExpression";
		const string _childSizeYExpression = "sizeYExpression";
		const string _childFontSizeExpression = "fontSizeExpression";

		const string _childBorderWidthLeftExpression = "borderWidthLeftExpression";
		const string _childBorderWidthTopExpression = "borderWidthTopExpression";
		const string _childBorderWidthRightExpression = "borderWidthRightExpression";
		const string _childBorderWidthBottomExpression = "borderWidthBottomExpression";

		/// <summary>
		/// Accepted only for SVG controls. It is parsed by SvgSettings and stored in
		/// ControlDefinition.
		/// </summary>
		const string _childSVGDefinition = "svgSettings";

		/// <summary>
		/// These three child kinds are each parsed by a constructor that takes the reader, and they
		/// are collected into the lists above.
		/// </summary>
		private const string _childLinkCondition = "linkCondition";
		private const string _childEnvironmentVariable = "environmentVariable";
		private const string _childLinkFilter = "linkFilter";

		private const string _childLinkedControlExpression = "linkedControlExpression";
		/// <summary>
		/// Read into LinkParams and written back unless it is an empty string literal.
		/// </summary>
		private const string _childLinkParams = "linkParams";

		/// <summary>
		/// Accepts any ReportControlType, including None_. Unlike the XML path, it does not require
		/// an expression, so Expression stays null until the caller sets one.
		/// </summary>
		public static ReportControl CreateByType(ReportControlType controlType)
		{
			return new ReportControl(controlType);
		}

		/// <summary>
		/// The reader must be on a "control" start tag. Panel parsing calls this recursively for
		/// each nested control.
		/// </summary>
		public static ReportControl CreateFromXml(XmlReader reader)
		{
			return new ReportControl(reader);
		}

		/// <summary>
		/// Builds a control from a form layout field. Image and video fields keep their type, and
		/// everything else becomes a label. Colours, geometry, padding, borders, corners,
		/// visibility, z-order and name are copied straight across.
		/// </summary>
		public static ReportControl CreateFromLayoutField(string parentBindingKey, LayoutField field)
		{
			// Only Image and VideoPlayer map to their own type. Every other layout control type,
			// data fields included, becomes a Label.
			ReportControlType controlType;

			switch (field.ControlType)
			{
				case FPControlType.Image: controlType = ReportControlType.Image; break;
				case FPControlType.VideoPlayer: controlType = ReportControlType.VideoPlayer; break;
				default: controlType = ReportControlType.Label; break;
			}

			// Starts from the 100 by 20 default with the default font. Most of those values are
			// then overwritten from the field.
			ReportControl control = CreateByType(controlType);

			// Expressions are cleared so that WriteXml saves these plain Argb values rather than
			// any expression.
			control.BackColorArgb = field.BackColor;
			// Hover colours are set to 0, which has alpha 0. WriteXml therefore omits them, and
			// they read back as the field default.
			control.BackColorHoverArgb = 0;
			control.BackColorExpression = null;
			control.BackColorHoverExpression = null;
			control.ForeColorArgb = field.ForeColor;
			control.ForeColorHoverArgb = 0;
			control.ForeColorExpression = null;
			control.ForeColorHoverExpression = null;
			control.BorderColorArgb = field.BorderColor;
			control.BorderColorExpression = null;

			// None of the XML reader's range checks run here. Negative or zero geometry from the
			// field is copied as given.
			control.SizeX = field.Width;
			control.SizeY = field.Height;
			control.LocationX = field.Left;
			control.LocationY = field.Top;

			control.PaddingLeft = field.PaddingLeft;
			control.PaddingTop = field.PaddingTop;
			control.PaddingRight = field.PaddingRight;
			control.PaddingBottom = field.PaddingBottom;

			control.BorderWidthLeft = field.BorderWidthLeft;
			control.BorderWidthTop = field.BorderWidthTop;
			control.BorderWidthRight = field.BorderWidthRight;
			control.BorderWidthBottom = field.BorderWidthBottom;

			control.CornerRadiusTopLeft = field.CornerRadiusTopLeft;
			control.CornerRadiusTopRight = field.CornerRadiusTopRight;
			control.CornerRadiusBottomLeft = field.CornerRadiusBottomLeft;
			control.CornerRadiusBottomRight = field.CornerRadiusBottomRight;

			// Going through the property parses the visibility text at once and marks the dynamic
			// form for a fresh parse.
			control.VisibleExpressionRaw = field.VisibleExpression;
			control.ZIndex = field.ZIndex;
			control.Name = field.Name;

			// Images bind to a custom image id taken from the field's default text. They get no
			// font or alignment from the field.
			if (controlType == ReportControlType.Image)
			{
				int customImageId;

				// A default value that is not an integer falls back to 28. For example, "12" binds
				// "CustomImage.12".
				if (!int.TryParse(field.DefaultStringValue, out customImageId)) customImageId = FP.UnknownId;

				// Both extra arguments are null here, unlike the legacy XML path, which can pass a
				// data source.
				control.Expression = ReportExpression.CreateBinding("CustomImage." + customImageId.ToString(), null, null);
			}
			else
			{
				// Font and alignment are copied only for non-image controls. Video players take
				// this branch too.
				control.Font = ReportFontXml.CreateFromParams(field.FontFamily, field.FontSize, field.FontBold, field.FontItalic);
				// Left and any unknown layout alignment become Left, so only Center and Right
				// carry over.
				control.AlignX = AlignmentX_FromHorizontalAlign(field.HorizontalAlign);

				// A data field binds to "parent.layout~field". For example, a parentBindingKey of
				// "P" with LayoutId 5 and FieldId 7 gives "P.5~7". Its format string is copied,
				// and BenchmarkSetId is set to -1, which WriteXml always writes. Fields that do
				// not hold data show their default text as a literal.
				if (LayoutField.ControlTypeIsDataField(field.ControlType))
				{
					control.Expression = ReportExpression.CreateBinding(parentBindingKey + "." + field.LayoutId.ToString() + "~" + field.FieldId.ToString(), null, null);
					control.FormatString = field.FormatString;
					control.BenchmarkSetId = -1;
				}
				else control.Expression = ReportExpression.CreateLiteral(field.DefaultStringValue);
			}

			// The result has an expression in every branch, so it passes the XML constructor's
			// missing-expression check after a save and reload.
			return control;
		}

		/// <summary>
		/// A new control is 100 by 20 with the default font and no expression.
		/// </summary>
		private ReportControl(ReportControlType controlType)
		{
			// Every other field keeps its initialiser, including visibility "1" and all link ids
			// at FP.UnknownId.
			Type = controlType;
			SizeX = 100;
			SizeY = 20;

			// This font is the same default that WriteXml compares against. A control created here
			// therefore writes no font element until its font is changed.
			Font = ReportFontXml.Default;
		}

		/// <summary>
		/// Reads one "control" element, with its attributes and child elements, and leaves the
		/// reader just past that element's end tag (or past the element itself when it is empty).
		/// The reader must be on the element's start tag, or this throws before anything is read.
		/// Values are first gathered into locals, checked, and only then copied onto the fields.
		/// </summary>
		private ReportControl(XmlReader reader)
		{
			// The element name is checked against a literal that must stay equal to ElementName.
			if (reader.NodeType != XmlNodeType.Element || reader.Name != "control") throw new InvalidOperationException("Invalid node = " + reader.NodeType + "/" + reader.Name);

			// Numbers are parsed with the invariant culture so that values saved by WriteXml,
			// which uses the same culture, read back the same on any machine locale.
			IFormatProvider ifp = System.Globalization.CultureInfo.InvariantCulture;

			// A null name marks an absent attribute and is turned into an empty string after the
			// attribute loop.
			string name = null;
			// None_ marks an absent type. It is checked after all attributes are read, so
			// attribute order does not matter for it.
			ReportControlType type = ReportControlType.None_;
			int locationX = 0;
			int locationY = 0;
			int sizeX = 0;
			int sizeY = 0;
			// A null value means the legacy attribute was absent. It is tested after the child
			// loop to decide whether to build an expression from it.
			string value = null;
			string formatString = null;
			ReportControlAlignmentX alignX = ReportControlAlignmentX.Left;
			// The default for benchmarkSetId is FP.UnknownId. The showBenchmark case below relies
			// on this value to tell whether an explicit id came first.
			int benchmarkSetId = FP.UnknownId;
			// tooltipValue starts empty, so the fallback after the child loop does nothing unless
			// the deprecated attribute held text.
			string tooltipValue = string.Empty;
			DisplayMode displayMode = DisplayMode.None;
			ReportItemTooltipPlacement tooltipPlacement = ReportItemTooltipPlacement.Right;

			// Borders, paddings and corner radii
			int borderWidthLeft = 0;
			int borderWidthTop = 0;
			int borderWidthRight = 0;
			int borderWidthBottom = 0;
			int paddingLeft = 0;
			int paddingTop = 0;
			int paddingRight = 0;
			int paddingBottom = 0;
			// Read only so it can be spread over all four corners later. It is not kept as a field
			// of its own.
			int cornerRadius = 0; //for legacy support
			int cornerRadiusTopLeft = 0;
			int cornerRadiusTopRight = 0;
			int cornerRadiusBottomLeft = 0;
			int cornerRadiusBottomRight = 0;

			// "1" means visible. It matches the default of _visibleExpressionRaw, so an absent
			// attribute leaves visibility unchanged.
			string visibleExpressionRaw = "1";
			bool keepTogether = true;
			bool isLocked = false;
			bool isTextOverFlowEllipsis = false;
			string errorText = string.Empty;
			bool canGrow = true;
			ReportExpressionNameTableMode nameTableMode = ReportExpressionNameTableMode.ResolvedValue;
			// The dictionary stays null when the attribute is absent. WriteXml writes the
			// attribute only for a non-null dictionary, so absence also survives a round trip.
			Dictionary<string, string> dartFishValues = null;
			string dartFishChannel = string.Empty;
			string linkValue = string.Empty;
			bool usesCodeColors = false;
			bool canScroll = false;
			bool isHtml = false;

			string accessibilityName = string.Empty;

			ReportItemEditMode editMode = ReportItemEditMode.None;
			CoreAspect aspect = CoreAspect.AspectFit;

			int conversationLayoutId = FP.UnknownId;
			int zIndex = 0;
			int tabOrder = 0;

			// These are the reader-side defaults that WriteXml compares against when deciding
			// whether to write each id.
			int reportLayoutLink = FP.UnknownId;
			int assessmentLayoutLink = FP.UnknownId;
			int personLayoutLink = FP.UnknownId;
			int personSessionLayoutLink = FP.UnknownId;
			int reportLayoutLinkDateEndOffset = 0;
			AssessmentDefaultShowMode reportLayoutLinkShowMode = FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Athletes;
			ReportItemLinkMode linkMode = ReportItemLinkMode.None;
			CurrentGroupMembersOnly reportLayoutLinkCurrentGroupMembersOnly = CurrentGroupMembersOnly.Inherit;
			CurrentGroupMembersOnly reportLayoutLinkIncludeSubGroupMembers = CurrentGroupMembersOnly.Inherit;
			CurrentGroupMembersOnly reportLayoutLinkIncludeSubGroups = CurrentGroupMembersOnly.Inherit;
			// sortByControlName stays null when absent. The writer treats null and empty the same
			// way.
			string reportLayoutLinkSortByControlName = null;
			bool reportLayoutLinkSortByControlNameAscending = false;

			ReportDateStyle assessmentLayoutLinkDateStyle = ReportDateStyle.DaysBeforeDateNow;
			string assessmentLayoutLinkDateKey = "";

			List<LinkFilter> filters = new List<LinkFilter>();
			
			// These defaults must match the default(ReportDateStyle) test in WriteXml, or absent
			// values would read back differently.
			ReportDateStyle reportLayoutLinkDateStartStyle = default(ReportDateStyle);
			ReportDateStyle reportLayoutLinkDateEndStyle = default(ReportDateStyle);

			string reportLayoutLinkDateStartValue = "";
			string reportLayoutLinkDateEndValue = "";
			string reportLayoutLinkDateStartKey = "";
			string reportLayoutLinkDateEndKey = "";

			List<LinkCondition> formulaConditionByBreakdownType = new List<LinkCondition>();

			string linkPerson = "";

			// The attribute walk moves the reader onto each attribute in turn. MoveToElement at
			// the end puts it back on the element, so IsEmptyElement and Read work on the element
			// itself.
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					// Unknown attribute names fall through the switch and are ignored. Well-formed
					// XML cannot repeat an attribute, so each case runs at most once.
					switch (reader.Name)
					{
						case _attributeName: name = reader.Value; break;
						// ControlType_Parse throws on unknown text, so an unrecognised type stops
						// loading before the None_ check is reached.
						case _attributeType: type = ControlType_Parse(reader.Value); break;
						// Numeric attributes use int.Parse, so text that is not a valid integer,
						// or is out of range, throws here.
						case _attributeLocationX: locationX = int.Parse(reader.Value, ifp); break;
						case _attributeLocationY: locationY = int.Parse(reader.Value, ifp); break;
						case _attributeSizeX: sizeX = int.Parse(reader.Value, ifp); break;
						case _attributeSizeY: sizeY = int.Parse(reader.Value, ifp); break;
						case _attributeValue_Legacy: value = reader.Value; break;
						case _attributeFormatString: formatString = reader.Value; break;
						case _attributeConversationLayoutId: conversationLayoutId = int.Parse(reader.Value, ifp); break;
						case _attributeZIndex: zIndex = int.Parse(reader.Value, ifp); break;
						// The alignment and enum parsers below throw ArgumentOutOfRangeException
						// on unknown text. That exception aborts the whole control, and with it
						// any panel that contains it.
						case _attributeAlignX: alignX = AlignmentX_Parse(reader.Value); break;
						case _attributeBenchmarkSetId: benchmarkSetId = int.Parse(reader.Value, ifp); break;
						// The deprecated flag only takes effect while benchmarkSetId still holds
						// its default of 28, so an explicit benchmarkSetId read earlier wins.
						// Attribute order matters here: a benchmarkSetId that comes after
						// showBenchmark overwrites whatever this line set. True maps to -1 and
						// false keeps 28.
						case _attributeShowBenchmark_Deprecated: if (benchmarkSetId == FP.UnknownId) benchmarkSetId = ReportUtils.ParseAttributeBoolean(reader.Value) ? -1 : FP.UnknownId; break;
						case _attributeEditMode: editMode = ReportItemEditMode_Parse(reader.Value); break;
						case _attributeAspect: aspect = ReportItemAspect_Parse(reader.Value); break;

						// Borders, paddings and corner radii
						case _attributeBorderWidthLeft: borderWidthLeft = int.Parse(reader.Value, ifp); break;
						case _attributeBorderWidthTop: borderWidthTop = int.Parse(reader.Value, ifp); break;
						case _attributeBorderWidthRight: borderWidthRight = int.Parse(reader.Value, ifp); break;
						case _attributeBorderWidthBottom: borderWidthBottom = int.Parse(reader.Value, ifp); break;
						case _attributePaddingLeft: paddingLeft = int.Parse(reader.Value, ifp); break;
						case _attributePaddingTop: paddingTop = int.Parse(reader.Value, ifp); break;
						case _attributePaddingRight: paddingRight = int.Parse(reader.Value, ifp); break;
						case _attributePaddingBottom: paddingBottom = int.Parse(reader.Value, ifp); break;
						// Negative values of any corner attribute are rejected after the loop, the
						// same as for borders and paddings.
						case _attributeCornerRadius: cornerRadius = int.Parse(reader.Value, ifp); break;
						case _attributeCornerRadiusTopLeft: cornerRadiusTopLeft = int.Parse(reader.Value, ifp); break;
						case _attributeCornerRadiusTopRight: cornerRadiusTopRight = int.Parse(reader.Value, ifp); break;
						case _attributeCornerRadiusBottomLeft: cornerRadiusBottomLeft = int.Parse(reader.Value, ifp); break;
						case _attributeCornerRadiusBottomRight: cornerRadiusBottomRight = int.Parse(reader.Value, ifp); break;
						
						// The visibility text is not checked here. It is parsed later, when it is
						// assigned through the VisibleExpressionRaw property.
						case _attributeVisible: visibleExpressionRaw = reader.Value; break;
						case _attributeKeepTogether: keepTogether = ReportUtils.ParseAttributeBoolean(reader.Value); break;
						case _attributeIsLocked: isLocked = ReportUtils.ParseAttributeBoolean(reader.Value); break;
						case _attributeIsTextOverFlowEllipsis: isTextOverFlowEllipsis = ReportUtils.ParseAttributeBoolean(reader.Value); break;
						case _attributeErrorText: errorText = reader.Value; break;
						case _attributeCanGrow: canGrow = ReportUtils.ParseAttributeBoolean(reader.Value); break;
						case _attributeNameTableMode: nameTableMode = ReportExpressionNameTableMode_Parse(reader.Value); break;
						// The DartFish channel and the link value are copied as raw text, with no
						// parsing.
						case _attributeDartFishChannel:	dartFishChannel = reader.Value; break;
						case _attributeLinkValue: linkValue = reader.Value; break;
						case _attributeTooltipValue_deprecated:
							tooltipValue = reader.Value; break;
						// All four layout link ids are parsed as integers with no range check, so
						// 0 or negative values are kept.
						case _attributeReportLayoutLinkId: reportLayoutLink = int.Parse(reader.Value, ifp); break;
						case _attributeAssessmentLayoutLinkId: assessmentLayoutLink = int.Parse(reader.Value, ifp); break;
						case _attributePersonLayoutLinkId: personLayoutLink = int.Parse(reader.Value, ifp); break;
						case _attributePersonSessionLayoutLinkId: personSessionLayoutLink = int.Parse(reader.Value, ifp); break;
						case _attributeReportLayoutLinkDateEndOffset: reportLayoutLinkDateEndOffset = int.Parse(reader.Value, ifp); break;
						case _attributeReportLayoutLinkShowMode: reportLayoutLinkShowMode = ReportItemShowMode_Parse(reader.Value); break;
						// This is the one parser here that never throws. An unknown link mode
						// silently becomes None.
						case _attributeReportItemLinkMode: linkMode = ReportItemLinkMode_Parse(reader.Value); break;
						// Only "1", "0" and "inherit" are accepted for these three group settings.
						// Anything else, "true" included, throws.
						case _attributeReportLayoutLinkCurrentGroupMembersOnly: reportLayoutLinkCurrentGroupMembersOnly = CurrentGroupMembersOnly_Parse(reader.Value); break;
						case _attributeReportLayoutLinkIncludeSubGroupMembers: reportLayoutLinkIncludeSubGroupMembers = CurrentGroupMembersOnly_Parse(reader.Value); break;
						case _attributeReportLayoutLinkIncludeSubGroups: reportLayoutLinkIncludeSubGroups = CurrentGroupMembersOnly_Parse(reader.Value); break;
						case _attributeReportLayoutLinkSortByControlName: reportLayoutLinkSortByControlName = reader.Value; break;
						case _attributeReportLayoutLinkSortByControlNameAscending: reportLayoutLinkSortByControlNameAscending = ReportUtils.ParseAttributeBoolean(reader.Value); break;
						// Each date-style attribute fills both a style and a key from one string.
						// For example, "daysBeforeRowDate" yields the DaysBeforeRowBinding style
						// with the key "Day.Date".
						case _attributeAssessmentLayoutLinkDateStyle: ReportDateStyle_Parse(reader.Value, out assessmentLayoutLinkDateStyle, out assessmentLayoutLinkDateKey); break;
						case _attributeReportLayoutLinkDateStartStyle: ReportDateStyle_Parse(reader.Value, out reportLayoutLinkDateStartStyle, out reportLayoutLinkDateStartKey); break;
						case _attributeReportLayoutLinkDateEndStyle: ReportDateStyle_Parse(reader.Value, out reportLayoutLinkDateEndStyle, out reportLayoutLinkDateEndKey); break;
						case _attributeReportLayoutLinkDateStartValue: reportLayoutLinkDateStartValue = reader.Value; break;
						// These link fields are plain text and are stored exactly as read.
						case _attributeLinkPerson: linkPerson= reader.Value; break;
						case _attributeReportLayoutLinkDateEndValue: reportLayoutLinkDateEndValue = reader.Value; break;
						case _attributeLinkedControl_deprecated:
							// This case writes the field directly rather than a local, because the
							// child loop can later replace it with a linkedControlExpression
							// child.
							if (LinkedControlExpression != null)
								break;
							// The old attribute held a plain control name, so it is wrapped in
							// double quotes to become a string-literal formula. Attributes are
							// read before child elements, so a linkedControlExpression child
							// always replaces this value.
							LinkedControlExpression = ReportExpression.CreateFormula("\"" + reader.Value + "\"");
							break;
						// The display mode accepts "none", "popup", "inline" or "download".
						case _attributeDisplayMode: displayMode = DisplayMode_Parse(reader.Value); break;
						case _attributeTooltipPlacement: tooltipPlacement = TooltipPlacement_Parse(reader.Value); break;
						// Splits the attribute into pairs. A key that appears twice throws from
						// Dictionary.Add.
						case _attributeDartFishValues: dartFishValues = DartFishValues_Parse(reader.Value); break;
						case _attributeUseCodeColors: usesCodeColors = ReportUtils.ParseAttributeBoolean(reader.Value); break;
						case _attributeCanScroll: canScroll = ReportUtils.ParseAttributeBoolean(reader.Value); break;
						case _attirbuteIsHtml: isHtml = ReportUtils.ParseAttributeBoolean(reader.Value); break;

						case _attributeAccessibilityName: accessibilityName = reader.Value; break;
						// tabOrder is parsed the same way as zIndex. Neither value is
						// range-checked.
						case _attributeTabOrder: tabOrder = int.Parse(reader.Value, ifp); break;
					}
				}
				while (reader.MoveToNextAttribute());

				// Puts the reader back on the element. The empty-element test and the first Read
				// below depend on this.
				reader.MoveToElement();
			}

			// After this step Name is never null, even when the attribute was missing.
			if (name == null) name = "";
			// A missing type stays None_ and is rejected. A missing position reads as 0, which
			// passes, but a missing size reads as 0 and fails, so sizeX and sizeY are required.
			// Malformed numbers throw from int.Parse before these checks run.
			if (type == ReportControlType.None_) throw new InvalidOperationException("Missing/invalid type = " + type);
			if (locationX < 0) throw new InvalidOperationException("Missing/invalid locationX = " + locationX);
			if (locationY < 0) throw new InvalidOperationException("Missing/invalid locationY = " + locationY);
			if (sizeX <= 0) throw new InvalidOperationException("Missing/invalid sizeX = " + sizeX);
			if (sizeY <= 0) throw new InvalidOperationException("Missing/invalid sizeY = " + sizeY);

			// Zero is allowed for every border, padding and radius. Only negative values are
			// rejected.
			if (borderWidthLeft < 0) throw new InvalidOperationException("Invalid borderWidthLeft = " + borderWidthLeft);
			if (borderWidthTop < 0) throw new InvalidOperationException("Invalid borderWidthTop = " + borderWidthTop);
			if (borderWidthRight < 0) throw new InvalidOperationException("Invalid borderWidthRight = " + borderWidthRight);
			if (borderWidthBottom < 0) throw new InvalidOperationException("Invalid borderWidthBottom = " + borderWidthBottom);

			if (paddingLeft < 0) throw new InvalidOperationException("Invalid paddingLeft = " + paddingLeft);
			if (paddingTop < 0) throw new InvalidOperationException("Invalid paddingTop = " + paddingTop);
			if (paddingRight < 0) throw new InvalidOperationException("Invalid paddingRight = " + paddingRight);
			if (paddingBottom < 0) throw new InvalidOperationException("Invalid paddingBottom = " + paddingBottom);

			if (cornerRadius < 0) throw new InvalidOperationException("Invalid cornerRadius = " + cornerRadius);
			if (cornerRadiusTopLeft < 0) throw new InvalidOperationException("Invalid cornerRadiusTopLeft = " + cornerRadiusTopLeft);
			if (cornerRadiusTopRight < 0) throw new InvalidOperationException("Invalid cornerRadiusTopRight = " + cornerRadiusTopRight);
			if (cornerRadiusBottomLeft < 0) throw new InvalidOperationException("Invalid cornerRadiusBottomLeft = " + cornerRadiusBottomLeft);
			if (cornerRadiusBottomRight < 0) throw new InvalidOperationException("Invalid cornerRadiusBottomRight = " + cornerRadiusBottomRight);

			// accessibilityName may be null due to legacy
			if (accessibilityName == null) accessibilityName = "";

			// From here on the checked locals are copied onto the fields. The child elements read
			// below can still overwrite some of them.
			Name = name;
			Type = type;
			LocationX = locationX;
			LocationY = locationY;
			SizeX = sizeX;
			SizeY = sizeY;
			// Stays null when the attribute is absent. The legacy value path below may replace it
			// with the format split off a source value.
			FormatString = formatString;
			AlignX = alignX;
			// Holds an explicit id, the result of showBenchmark, or FP.UnknownId.
			BenchmarkSetId = benchmarkSetId;

			BorderWidthLeft = borderWidthLeft;
			BorderWidthTop = borderWidthTop;
			BorderWidthRight = borderWidthRight;
			BorderWidthBottom = borderWidthBottom;

			PaddingLeft = paddingLeft;
			PaddingTop = paddingTop;
			PaddingRight = paddingRight;
			PaddingBottom = paddingBottom;

			// Only CornerRadius is defined for legacy support. If a specified corner's radius is greater than 0 then it overrides the CornerRadius.
			CornerRadiusTopLeft = cornerRadius;
			CornerRadiusTopRight = cornerRadius;
			CornerRadiusBottomLeft = cornerRadius;
			CornerRadiusBottomRight = cornerRadius;
			// For example, cornerRadius="4" with cornerRadiusTopLeft="10" gives a top-left radius
			// of 10 and 4 for the other three corners.
			if (cornerRadiusTopLeft > 0) CornerRadiusTopLeft = cornerRadiusTopLeft;
			if (cornerRadiusTopRight > 0) CornerRadiusTopRight = cornerRadiusTopRight;
			if (cornerRadiusBottomLeft > 0) CornerRadiusBottomLeft = cornerRadiusBottomLeft;
			if (cornerRadiusBottomRight > 0) CornerRadiusBottomRight = cornerRadiusBottomRight;

			// ZIndex and TabOrder keep whatever integer was read, including negative values.
			ZIndex = zIndex;
			TabOrder = tabOrder;

			// Assigning through the property computes the constant visibility now. The dynamic
			// parse waits for the first GetVisibleExpressionDynamic call.
			VisibleExpressionRaw = visibleExpressionRaw;
			KeepTogether = keepTogether;
			IsLocked = isLocked;
			IsTextOverFlowEllipsis = isTextOverFlowEllipsis;
			ErrorText = errorText;
			CanGrow = canGrow;
			NameTableMode = nameTableMode;
			// DartFishValues stays null when the attribute was absent.
			DartFishValues = dartFishValues;
			DartFishChannel = dartFishChannel;
			LinkValue = linkValue;
			DisplayMode = displayMode;
			TooltipPlacement = tooltipPlacement;

			UseCodeColors = usesCodeColors;
			CanScroll = canScroll;
			IsHtml = isHtml;

			// accessibilityName was normalised above, so AccessibilityName is never null after
			// reading.
			AccessibilityName = accessibilityName;

			// These lists replace the field initialisers, and link filters and conditions read
			// from child elements are added to them. EnvironmentData keeps its initialiser, and
			// environment variables are added to it.
			Filters = filters;

			// The ids are copied as parsed. Whether 0 is kept on the next save depends on the
			// rules in WriteXml.
			ReportLayoutLinkId = reportLayoutLink;
			ConversationLayoutId = conversationLayoutId;
			AssessmentLayoutLinkId = assessmentLayoutLink;
			PersonSessionLayoutLinkId = personSessionLayoutLink;
			PersonLayoutLinkId = personLayoutLink;
			ReportLayoutLinkDateEndOffset = reportLayoutLinkDateEndOffset;
			ReportLayoutLinkShowMode = reportLayoutLinkShowMode;
			LinkMode = linkMode;
			LinkPerson = linkPerson;
			ReportLayoutLinkCurrentGroupMembersOnly = reportLayoutLinkCurrentGroupMembersOnly;
			ReportLayoutLinkIncludeSubGroupMembers = reportLayoutLinkIncludeSubGroupMembers;
			ReportLayoutLinkIncludeSubGroups = reportLayoutLinkIncludeSubGroups;
			// This may still be null here when the attribute was missing.
			ReportLayoutLinkSortByControlName = reportLayoutLinkSortByControlName;
			ReportLayoutLinkSortByControlNameAscending = reportLayoutLinkSortByControlNameAscending;
			AssessmentLayoutLinkDateStyle = assessmentLayoutLinkDateStyle;
			AssessmentLayoutLinkDateKey = assessmentLayoutLinkDateKey;
			ReportLayoutLinkDateEndStyle = reportLayoutLinkDateEndStyle;
			// The end and start styles are assigned together with their keys. A key is non-empty
			// only for the row-binding style.
			ReportLayoutLinkDateStartStyle = reportLayoutLinkDateStartStyle;
			ReportLayoutLinkDateStartValue = reportLayoutLinkDateStartValue;
			ReportLayoutLinkDateEndValue = reportLayoutLinkDateEndValue;
			ReportLayoutLinkDateStartKey = reportLayoutLinkDateStartKey;
			ReportLayoutLinkDateEndKey = reportLayoutLinkDateEndKey;
			
			// Link conditions read from the child elements are appended to this list.
			FormulaConditionByBreakdownType = formulaConditionByBreakdownType;
			EditMode = editMode;
			Aspect = aspect;
			
			// Cleared so that the duplicate-font check below only sees fonts read from this
			// element. When no font child is present, the default font is put back after the child
			// loop.
			Font = null;

			// This stays null unless a legacy dataSource child appears. It is only used to build
			// the binding from the value attribute.
			FenlaNor.AMS.Reporting.ReportDataSource legacyDataSource = null;
			// ControlDefinition is cleared so that the duplicate checks in the child loop only see
			// definitions from this element.
			ControlDefinition = null;

			// Counts the nested panel controls read so far. It is used both as the next array slot
			// and as the final trimmed length.
			int childControlsCount = 0;

			// Every case that hands the reader to a sub-parser uses continue rather than break,
			// because that parser has already moved past its element. The Read at the bottom of
			// the loop only runs for text, whitespace and other non-element nodes. The loop ends
			// at this element's end tag.
			if (!reader.IsEmptyElement)
			{
				// move to the first child element
				reader.Read();

				// The loop stops at this element's end tag, or at NodeType None when the input
				// ends early.
				while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement)
				{
					// Only element nodes are dispatched. Text, comments and whitespace fall
					// through to the Read at the bottom.
					if (reader.NodeType == XmlNodeType.Element)
					{
						switch (reader.Name)
						{
							case _childFont:
								// Font is the only child besides dataSource and the type
								// definitions that is rejected when it appears twice.
								if (Font != null) throw new InvalidOperationException("Duplicate font");
								Font = ReportFontXml.CreateFromXml(reader);
								continue;
							
							case _childDataSource_Legacy:
								if (legacyDataSource != null) throw new InvalidOperationException("Duplicate dataSource");
								legacyDataSource = FenlaNor.AMS.Reporting.ReportDataSource.CreateFromXml(reader, false);
								continue;

							// A repeated colour or expression child is not rejected. The later one
							// simply overwrites the earlier.
							case _childBackColor: BackColorArgb = ReportColorXml.ParseXml(reader, _childBackColor); continue;
							case _childBackColorHover: BackColorHoverArgb = ReportColorXml.ParseXml(reader, _childBackColorHover); continue;
							case _childBackColorExpression: BackColorExpression = ReportExpression.CreateFromXml(reader, _childBackColorExpression); continue;
							case _childBackColorHoverExpression: BackColorHoverExpression = ReportExpression.CreateFromXml(reader, _childBackColorHoverExpression); continue;
							case _childForeColor: ForeColorArgb = ReportColorXml.ParseXml(reader, _childForeColor); continue;
							case _childForeColorHover: ForeColorHoverArgb = ReportColorXml.ParseXml(reader, _childForeColorHover); continue;
							case _childForeColorExpression: ForeColorExpression = ReportExpression.CreateFromXml(reader, _childForeColorExpression); continue;
							case _childForeColorHoverExpression: ForeColorHoverExpression = ReportExpression.CreateFromXml(reader, _childForeColorHoverExpression); continue;
							case _childBorderColor: BorderColorArgb = ReportColorXml.ParseXml(reader, _childBorderColor); continue;
							case _childBorderColorExpression: BorderColorExpression = ReportExpression.CreateFromXml(reader, _childBorderColorExpression); continue;

							// Reading this child means the legacy value attribute is ignored after
							// the loop, because that fallback runs only while Expression is still
							// null.
							case _childExpression: Expression = ReportExpression.CreateFromXml(reader, _childExpression); continue;
							// When a tooltip child is read, the deprecated tooltipValue attribute
							// no longer has any effect.
							case _childTooltip: Tooltip = ReportExpression.CreateFromXml(reader, _childTooltip); continue;
							case _childLinkParams: LinkParams = ReportExpression.CreateFromXml(reader, _childLinkParams); continue;

							// These expression children are read with their own element name, so
							// each sub-parser can check that it was handed the element it expects.
							case _childLocationXExpression: LocationXExpression = ReportExpression.CreateFromXml(reader, _childLocationXExpression); continue;
							case _childLocationYExpression: LocationYExpression = ReportExpression.CreateFromXml(reader, _childLocationYExpression); continue;
							case _childSizeXExpression: SizeXExpression = ReportExpression.CreateFromXml(reader, _childSizeXExpression); continue;
							case _childSizeYExpression: SizeYExpression = ReportExpression.CreateFromXml(reader, _childSizeYExpression); continue;
							case _childFontSizeExpression: FontSizeExpression = ReportExpression.CreateFromXml(reader, _childFontSizeExpression); continue;

							// Border-width expressions sit beside the integer widths. Each integer
							// is still saved separately whenever it is positive.
							case _childBorderWidthLeftExpression: BorderWidthLeftExpression = ReportExpression.CreateFromXml(reader, _childBorderWidthLeftExpression); continue;
							case _childBorderWidthTopExpression: BorderWidthTopExpression = ReportExpression.CreateFromXml(reader, _childBorderWidthTopExpression); continue;
							case _childBorderWidthRightExpression: BorderWidthRightExpression = ReportExpression.CreateFromXml(reader, _childBorderWidthRightExpression); continue;
							case _childBorderWidthBottomExpression: BorderWidthBottomExpression = ReportExpression.CreateFromXml(reader, _childBorderWidthBottomExpression); continue;

							// Each of these constructors consumes its whole element. New entries
							// are appended in document order to the lists assigned above.
							case _childLinkCondition: FormulaConditionByBreakdownType.Add(new LinkCondition(reader)); continue;
							case _childEnvironmentVariable: EnvironmentData.Add(new EnvironmentVariable(reader)); continue;
							case _childLinkFilter: Filters.Add(new LinkFilter(reader)); continue;

							// Type-specific definitions are only accepted for the matching control
							// type, and at most one is accepted. Because attributes are read
							// first, Type is already set here.
							case _childChartDefinition:
								// Type is checked against the definition kind first, then
								// duplicates are rejected, before the chart sub-parser runs.
								if (Type != ReportControlType.Chart) throw new InvalidOperationException("Found chartDefinition for non-chart control");
								if (ControlDefinition != null) throw new InvalidOperationException("Duplicate chartDefinition");
								ControlDefinition = FenlaNor.AMS.Reporting.ReportChart.CreateFromXml(reader, false);
								continue;

							case _childGaugeDefinition:
								// The gauge sub-parser is given fixed arguments here. Everything
								// else about the gauge comes from the XML.
								if (Type != ReportControlType.Gauge) throw new InvalidOperationException("Found gaugeDefinition for non-gauge control");
								if (ControlDefinition != null) throw new InvalidOperationException("Duplicate gaugeDefinition");
								ControlDefinition = FenlaNor.AMS.Reporting.ReportGauge.CreateFromXml(reader, default(ReportGaugeType), false, -1, -1);
								continue;

							case _childDataGridDefinition:
								// The XML name "reportGrid" maps to the DataGrid type, not to
								// Grid. Grid controls take no definition child.
								if (Type != ReportControlType.DataGrid) throw new InvalidOperationException("Found reportGrid for non-datagrid control");
								if (ControlDefinition != null) throw new InvalidOperationException("Duplicate reportGrid");
								ControlDefinition = FenlaNor.AMS.Reporting.ReportGrid.CreateFromXml(reader);
								continue;

							case _childControlsDefinition:
								// Only panels may hold child controls. Each child is read by the
								// same constructor, so panels may nest.
								if (Type != ReportControlType.Panel) throw new InvalidOperationException("Found control for non-panel control");
								// Panel children are stored in a growing array. It starts with
								// room for 4 and doubles when full, so the 5th child grows it to
								// 8. The array is trimmed to the real count once all children are
								// read.
								if (ControlDefinition == null) ControlDefinition = new ReportControl[4];
								else
								{
									// The cast yields null if ControlDefinition holds something
									// other than a control array. In that case no resize happens.
									ReportControl[] definition = ControlDefinition as ReportControl[];

									// For example, with 4 children already stored in a 4-slot
									// array, 4 <= 4 triggers a resize to 8 before the fifth child
									// is stored.
									if (definition != null && definition.Length <= childControlsCount)
									{
										Array.Resize(ref definition, 2 * childControlsCount);
										ControlDefinition = definition;
									}
								}
								((ReportControl[])ControlDefinition)[childControlsCount] = ReportControl.CreateFromXml(reader);
								childControlsCount++;
								continue;

							case _childSVGDefinition:
								// SVG settings follow the same type check and duplicate rule as
								// the chart, gauge and grid definitions.
								if (Type != ReportControlType.SVG) throw new InvalidOperationException("Found svgSettings for non-svg control");
								if (ControlDefinition != null) throw new InvalidOperationException("Duplicate svgSettings");
								ControlDefinition = FenlaNor.AMS.Layouts.SvgSettings.CreateFromXml(reader);
								continue;

							case _childLinkedControlExpression:
								// Replaces any value set from the deprecated linkedControl
								// attribute, because attributes were read before this loop.
								LinkedControlExpression = ReportExpression.CreateFromXml(reader, _childLinkedControlExpression);
								continue;

							default:
								// Unknown child elements are skipped as a whole subtree. This lets
								// newer files load here without throwing.
								reader.Skip();
								continue;
						}
					}

					// Advances past a non-element node. The element cases have already moved the
					// reader themselves.
					reader.Read();
				}
			}

			// resize child control array
			ReportControl[] childControlDefinition = ControlDefinition as ReportControl[];

			if (childControlDefinition != null)
			{
				// Trims the spare slots left by the doubling above. For example, 5 children read
				// into an 8-slot array leave an array of length 5.
				Array.Resize(ref childControlDefinition, childControlsCount);
				ControlDefinition = childControlDefinition;
			}

			// move past child element end tag
			reader.Read();

			// support legacy definitions where expressions were embedded in XML attributes
			if (value != null && Expression == null)
			{
				string expression;
				string format;

				if (ReportUtils.SplitSourceValue(value, out expression, out format))
				{
					Expression = ReportExpression.CreateBinding(expression, null, legacyDataSource);
					FormatString = format;
				}
				else Expression = ReportExpression.CreateLiteral(value);
			}

			// The deprecated tooltipValue attribute only fills Tooltip when no tooltip child was
			// read. An empty value adds no tooltip.
			if ((String.IsNullOrEmpty(tooltipValue) == false) && Tooltip == null)
			{
				Tooltip = FenlaNor.AMS.Reporting.ReportExpression.CreateLiteral(tooltipValue);
			}

			// verify object model completeness
			if (Expression == null) throw new InvalidOperationException("Missing expression");

			// A control with no font child gets the shared default here. WriteXml then omits the
			// font again, because it compares equivalent to the default.
			if (Font == null) Font = ReportFontXml.Default;

			if (ControlDefinition == null)
			{
				switch (Type)
				{
					case ReportControlType.Label:					break;
					case ReportControlType.Image:					break;
					case ReportControlType.Chart:					break;
					case ReportControlType.Grid:					break;
					case ReportControlType.VideoPlayer:				break;
					case ReportControlType.DartFishLinkButton:		break;
					case ReportControlType.CampRegistrationCode:	break;
					case ReportControlType.WebLink:					break;
					case ReportControlType.Playlist:				break;
					case ReportControlType.SVG:						break;
					case ReportControlType.ResourceHyperLink:		break;
					case ReportControlType.Gauge:					break;
					case ReportControlType.DataGrid:				break;
					case ReportControlType.Panel:					break;
				}
			}
		}

		/// <summary>
		/// The raw text is the only stored form of visibility. Both the constant and the dynamic
		/// forms are derived from it.
		/// </summary>
		public string VisibleExpressionRaw
		{
			get { return _visibleExpressionRaw; }
			// Setting the raw text recomputes the constant result at once and marks the dynamic
			// form for a fresh parse on the next GetVisibleExpressionDynamic call. The constant
			// parse is called with true as its fallback.
			set
			{
				_visibleExpressionRaw = value;
				_visibleExpressionConstant = FenlaNor.AMS.Metadata.LayoutField.ParseBooleanExpressionAsConstant(value, true);
				_visibleExpressionDynamic = null;
				_visibleExpressionParsed = false;
			}
		}

		/// <summary>
		/// Reflects the last text assigned. It stays true for a control whose visibility was never
		/// set.
		/// </summary>
		public bool VisibleExpressionConstant { get { return _visibleExpressionConstant; } }

		/// <summary>
		/// Parses the raw visibility text on first use after each change and caches the result. A
		/// failed parse is cached too: the error text is dropped and null is returned from then on,
		/// until VisibleExpressionRaw is set again. The first parse fixes which externalFunctions
		/// are used, and later calls with other functions get the same cached result.
		/// </summary>
		public Expression GetVisibleExpressionDynamic(IExpressionFunctions externalFunctions)
		{
			if (!_visibleExpressionParsed)
			{
				string error = "";

				// The error text is not kept. The cached value holds whatever TryParse produced.
				FenlaNor.AMS.Expressions.Expression.TryParse(_visibleExpressionRaw, externalFunctions, out _visibleExpressionDynamic, out error);

				_visibleExpressionParsed = true;
			}

			return _visibleExpressionDynamic;
		}

		/// <summary>
		/// Matching is exact text. "inherit" maps to AssessmentDefaultShowMode.Unknown, and the
		/// writer below maps Unknown back to "inherit", so the pair round-trips.
		/// </summary>
		internal static AssessmentDefaultShowMode ReportItemShowMode_Parse(string value)
		{
			switch (value)
			{
				case "athletes": return FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Athletes;
				case "bothAthletesAndStaff": return FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.BothAthletesAndStaff;
				case "staff": return FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Staff;
				case "opponents": return FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Opponents;
				case "bothAthletesAndOpponents": return FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.BothAthletesAndOpponents;
				case "inherit": return FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Unknown;
				// All the string parsers here, except the link-mode parser, throw
				// ArgumentOutOfRangeException on unknown text, which aborts loading the control.
				// Matching is exact and case-sensitive.
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// The inverse of ReportItemShowMode_Parse. Any enum value without a case throws, but
		/// WriteXml calls it only for values other than Athletes.
		/// </summary>
		internal static string ReportItemShowMode_ToString(FenlaNor.AMS.Metadata.AssessmentDefaultShowMode value)
		{
			switch (value)
			{
				case FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Athletes: return "athletes";
				case FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.BothAthletesAndStaff: return "bothAthletesAndStaff";
				case FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Staff: return "staff";
				case FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Opponents: return "opponents";
				case FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.BothAthletesAndOpponents: return "bothAthletesAndOpponents";
				case FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Unknown: return "inherit";
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Splits "key|value|key|value" into a dictionary. An odd trailing part is dropped by
		/// rounding the count down to even: "a|b|c" has 3 parts, count 2, one pair. Null or empty
		/// input gives an empty dictionary. A repeated key makes Dictionary.Add throw
		/// ArgumentException.
		/// </summary>
		public static Dictionary<string, string> DartFishValues_Parse(string value)
		{
			// Every separator splits, so "a||b" has three parts and rounds down to one pair: "a"
			// mapped to an empty value.
			string[] parts = string.IsNullOrEmpty(value) ? null : value.Split(new char[] { _dartfishValuesSep });
			// The mask clears the lowest bit, rounding the part count down to an even number of
			// whole pairs.
			int count = (parts == null) ? 0 : parts.Length & ~1;

			// The capacity is the number of whole pairs, for example 2 for "a|b|c|d".
			Dictionary<string, string> result = new Dictionary<string, string>(count / 2);

			// Walks pairs by stepping two at a time. For "a|b|c|d" it adds a→b and then c→d.
			for(int i = 0; i < count; i += 2)
			{
				result.Add(parts[i], parts[i + 1]);
			}

			return result;
		}

		/// <summary>
		/// Writes pairs joined by the same separator, leaving out any pair whose key or value is
		/// empty or contains '|'. Such a pair could not be split back correctly. The reader throws
		/// on a null dictionary.
		/// </summary>
		public static string DartFishValues_ToString(Dictionary<string,string> values)
		{
			// The separator is empty before the first pair and '|' afterwards. For example, {a: b,
			// c: d} writes "a|b|c|d".
			var sb = new System.Text.StringBuilder();
			string sep = "";
			
			// Output follows the dictionary's enumeration order. Pairs that are skipped leave no
			// empty slot behind.
			foreach(var kvp in values)
			{
				if(string.IsNullOrEmpty(kvp.Key) == false &&
					kvp.Key.IndexOf(_dartfishValuesSep) < 0 &&
					string.IsNullOrEmpty(kvp.Value) == false &&
					kvp.Value.IndexOf(_dartfishValuesSep) < 0)
				{
					sb.Append(sep).Append(kvp.Key).Append(_dartfishValuesSep).Append(kvp.Value);
					sep = _dartfishValuesSep.ToString();
				}
			}
			
			// An empty dictionary gives an empty string, which DartFishValues_Parse reads back as
			// an empty dictionary.
			return sb.ToString();
		}

		/// <summary>
		/// The fixed names are matched exactly, and each gives an empty key. Only the row-binding
		/// forms produce a key.
		/// </summary>
		internal static void ReportDateStyle_Parse(string value, out ReportDateStyle dateStyle, out string dateKey)
		{
			switch (value)
			{
				case "daysBeforeDateNow": dateStyle = ReportDateStyle.DaysBeforeDateNow; dateKey = ""; return;
				case "daysBeforeDateFrom": dateStyle = ReportDateStyle.DaysBeforeDateFrom; dateKey = ""; return;
				case "daysBeforeDateTo": dateStyle = ReportDateStyle.DaysBeforeDateTo; dateKey = ""; return;
				// This older name is read as a row binding on the "Day.Date" key. It is written
				// back in the prefixed form, so "daysBeforeRowDate" is saved as
				// "daysBeforeRowBinding_Day.Date".
				case "daysBeforeRowDate": dateStyle = ReportDateStyle.DaysBeforeRowBinding; dateKey = "Day.Date"; return;
				case "literal": dateStyle = ReportDateStyle.Literal; dateKey = ""; return;
				case "formula": dateStyle = ReportDateStyle.Formula; dateKey = ""; return;
			}

			// Any other value must carry this prefix. The rest of the string is the binding key,
			// so "daysBeforeRowBinding_X.Y" gives the key "X.Y". An empty key is accepted. A null
			// value throws NullReferenceException here rather than the range exception.
			const string daysBeforeRowBindingKey = "daysBeforeRowBinding_";

			// The prefix is matched ordinally, so case and culture do not matter.
			// "DaysBeforeRowBinding_X" does not match and throws below.
			if (value.StartsWith(daysBeforeRowBindingKey, StringComparison.Ordinal))
			{
				dateStyle = ReportDateStyle.DaysBeforeRowBinding;
				dateKey = value.Substring(daysBeforeRowBindingKey.Length);
				return;
			}

			throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
		}

		/// <summary>
		/// The inverse of ReportDateStyle_Parse. The key is ignored for every style except
		/// DaysBeforeRowBinding.
		/// </summary>
		internal static string ReportDateStyle_ToString(ReportDateStyle dateStyle, string dateKey)
		{
			switch (dateStyle)
			{
				case ReportDateStyle.DaysBeforeDateNow: return "daysBeforeDateNow";
				case ReportDateStyle.DaysBeforeDateFrom: return "daysBeforeDateFrom";
				case ReportDateStyle.DaysBeforeDateTo: return "daysBeforeDateTo";
				// The key is appended as is, and the parser splits on the prefix. A key that is
				// null or empty writes just the bare prefix.
				case ReportDateStyle.DaysBeforeRowBinding: return "daysBeforeRowBinding_" + dateKey;
				case ReportDateStyle.Literal: return "literal";
				case ReportDateStyle.Formula: return "formula";
				default:
					throw new ArgumentOutOfRangeException("dateStyle", "Unexpected value = " + dateStyle);
			}
		}

		/// <summary>
		/// The three group flags share this tri-state parser. Its text forms are "1", "0" and
		/// "inherit".
		/// </summary>
		internal static CurrentGroupMembersOnly CurrentGroupMembersOnly_Parse(string value)
		{
			switch (value)
			{
				case "1": return CurrentGroupMembersOnly.True;
				case "0": return CurrentGroupMembersOnly.False;
				case "inherit": return CurrentGroupMembersOnly.Inherit;
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Inherit is never written by WriteXml, because it is the default, but it is still mapped
		/// here.
		/// </summary>
		internal static string CurrentGroupMembersOnly_ToString(CurrentGroupMembersOnly value)
		{
			switch (value)
			{
				case CurrentGroupMembersOnly.True: return "1";
				case CurrentGroupMembersOnly.False: return "0";
				case CurrentGroupMembersOnly.Inherit: return "inherit";
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Used only by the XML constructor. The default Right is never written, so this reads
		/// other placements back.
		/// </summary>
		private static ReportItemTooltipPlacement TooltipPlacement_Parse(string value)
		{
			switch (value)
			{
				case "left": return ReportItemTooltipPlacement.Left;
				case "right": return ReportItemTooltipPlacement.Right;
				case "bottom": return ReportItemTooltipPlacement.Bottom;
				case "top": return ReportItemTooltipPlacement.Top;
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}
		private static string ReportItemTooltipPlacement_ToString(ReportItemTooltipPlacement value)
		{
			switch (value)
			{
				case ReportItemTooltipPlacement.Left: return "left";
				case ReportItemTooltipPlacement.Right: return "right";
				case ReportItemTooltipPlacement.Bottom: return "bottom";
				case ReportItemTooltipPlacement.Top: return "top";
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}


		/// <summary>
		/// The XML names are lower-case words that match the enum names.
		/// </summary>
		private static DisplayMode DisplayMode_Parse(string value)
		{
			switch (value)
			{
				case "none": return DisplayMode.None;
				case "popup": return DisplayMode.Popup;
				case "inline": return DisplayMode.Inline;
				case "download": return DisplayMode.Download;
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}
		private static string DisplayMode_ToString(DisplayMode value)
		{
			switch (value)
			{
				case DisplayMode.None: return "none";
				case DisplayMode.Popup: return "popup";
				case DisplayMode.Inline: return "inline";
				case DisplayMode.Download: return "download";
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// There is no case for an unknown aspect, so only the three listed names load.
		/// </summary>
		internal static CoreAspect ReportItemAspect_Parse(string value)
		{
			switch(value)
			{
				case "aspectFit": return CoreAspect.AspectFit;
				case "fill": return CoreAspect.Fill;
				case "aspectFill": return CoreAspect.AspectFill;

				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Only the three assessment set-value modes have names. Any other text, including "none",
		/// throws.
		/// </summary>
		internal static ReportItemEditMode ReportItemEditMode_Parse(string value)
		{
			switch(value)
			{
				case "editAssessmentSetValue": return ReportItemEditMode.EditAssessmentSetValue;
				case "newAssessmentSetValue": return ReportItemEditMode.NewAssessmentSetValue;
				case "newEditAssessmentSetValue": return ReportItemEditMode.NewEditAssessmentSetValue;

				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Unlike the other parsers here, an unknown name does not throw; it falls back to None.
		/// WriteXml then omits the attribute, so an unrecognised link mode is dropped on the next
		/// save.
		/// </summary>
		internal static ReportItemLinkMode ReportItemLinkMode_Parse(string value)
		{
			// Case-sensitive lookup. Some XML names differ from the enum names, for example
			// "plannerTabLink" for PlannerTabLink_Bowling and "assessment" for ViewAssessment.
			switch(value)
			{
				case "assessment": return ReportItemLinkMode.ViewAssessment;
				case "addAssessmentByAssessmentPerson": return ReportItemLinkMode.NewAssessmentByAssessmentPerson;
				case "addAssessment": return ReportItemLinkMode.NewAssessment;
				case "personReport": return ReportItemLinkMode.PersonReport;
				case "assessmentReport": return ReportItemLinkMode.AssessmentReport;
				case "assessmentReportPopup": return ReportItemLinkMode.AssessmentReportPopup;
				case "assessmentReportPopupWithAssessmentRowCondition": return ReportItemLinkMode.AssessmentReportPopupWithAssessmentRowCondition;
				case "groupReport": return ReportItemLinkMode.GroupReport;
				case "groupReportPopup": return ReportItemLinkMode.GroupReportPopup;
				case "viewConsultation": return ReportItemLinkMode.ViewConsultation;
				case "medicalDashboard": return ReportItemLinkMode.MedicalDashboard;
				case "notifications": return ReportItemLinkMode.Notifications;
				case "matchScoreCard": return ReportItemLinkMode.MatchScoreCard;
				case "addAssessmentPopupByAssessmentPerson": return ReportItemLinkMode.NewAssessmentPopupByAssessmentPerson;
				case "addAssessmentPopup": return ReportItemLinkMode.NewAssessmentPopup;
				case "addAssessmentPopupByEnvironmentPerson": return ReportItemLinkMode.NewAssessmentPopupByEnvironmentPerson;
				case "addAssessmentWizardPopup": return ReportItemLinkMode.NewAssessmentWizardPopup;
				case "addAssessmentWizardPopupByEnvironmentPerson": return ReportItemLinkMode.NewAssessmentWizardPopupByEnvironmentPerson;
				case "editAssessmentWizardPopup": return ReportItemLinkMode.EditAssessmentWizardPopup;
				case "viewAssessmentPopup": return ReportItemLinkMode.ViewAssessmentPopup;
				case "personReportPopup": return ReportItemLinkMode.PersonReportPopup;
				case "plannerTabLink": return ReportItemLinkMode.PlannerTabLink_Bowling;
				case "plannerTabLinkOverallLoad": return ReportItemLinkMode.PlannerTabLink_OverallLoad;
				case "plannerTabLinkIndividualCalendar": return ReportItemLinkMode.PlannerTabLink_IndividualCalendar;
				case "profile": return ReportItemLinkMode.Profile;
				case "groupReportReplacePopup": return ReportItemLinkMode.GroupReportReplacePopup;
				case "assessmentReportReplacePopup": return ReportItemLinkMode.AssessmentReportReplacePopup;
				case "viewPersonLayout": return ReportItemLinkMode.ViewPersonLayout;
				case "personReportReplacePopup": return ReportItemLinkMode.PersonReportReplacePopup;
				// The XML name differs from the enum name. "download" means DownloadFile and
				// "camp" means CampRegistration, and the writer below must use the same strings.
				case "download": return ReportItemLinkMode.Download;
				case "camp": return ReportItemLinkMode.Camp;
				case "viewMedicalGeneric": return ReportItemLinkMode.ViewMedicalGeneric;
				case "viewMedicalGenericPopup": return ReportItemLinkMode.ViewMedicalGenericPopup;
				case "groupInjuryStatusPopup": return ReportItemLinkMode.GroupInjuryStatusPopup;
				case "linkedControl": return ReportItemLinkMode.LinkedControl;
				case "environmentReport": return ReportItemLinkMode.EnvironmentReport;
				case "environmentReportReplaceWithoutUpdatingNavigationStack": return ReportItemLinkMode.EnvironmentReportReplaceWithoutUpdatingNavigationStack;
				case "environmentReportPopup": return ReportItemLinkMode.EnvironmentReportPopup;
				case "environmentReportReplacePopup": return ReportItemLinkMode.EnvironmentReportReplacePopup;
				case "environmentReportReplaceWithAssessmentRowCondition": return ReportItemLinkMode.EnvironmentReportReplaceWithAssessmentRowCondition;
				case "environmentReportReplaceWithAssessmentCondition": return ReportItemLinkMode.EnvironmentReportReplaceWithAssessmentCondition;
				case "selectEvents": return ReportItemLinkMode.SelectEvents;
				case "viewVideo": return ReportItemLinkMode.ViewVideo;
				case "environmentReportPopupWithAssessmentCondition": return ReportItemLinkMode.EnvironmentReportPopupWithAssessmentCondition;
				case "environmentReportPopupWithAssessmentRowCondition": return ReportItemLinkMode.EnvironmentReportPopupWithAssessmentRowCondition;
				case "groupReportPopupWithPersonRowCondition": return ReportItemLinkMode.GroupReportPopupWithPersonRowCondition;
				case "groupReportWithSubGroups": return ReportItemLinkMode.GroupReportWithSubGroups;
				case "groupReportPopupWithSubGroups": return ReportItemLinkMode.GroupReportPopupWithSubGroups;
				case "groupReportReplacePopupWithSubGroups": return ReportItemLinkMode.GroupReportReplacePopupWithSubGroups;
				case "callMobilePhone": return ReportItemLinkMode.CallMobilePhone;
				case "smsMobilePhone": return ReportItemLinkMode.SMSMobilePhone;
				case "callHomePhone1": return ReportItemLinkMode.CallHomePhone1;
				case "callHomePhone2": return ReportItemLinkMode.CallHomePhone2;
				case "callWorkPhone": return ReportItemLinkMode.CallWorkPhone;
				case "emailPrimary": return ReportItemLinkMode.EmailPrimary;
				case "resourcesRootFolder": return ReportItemLinkMode.ResourcesRootFolder;
				case "matchView": return ReportItemLinkMode.MatchView;
				case "watchAMatch": return ReportItemLinkMode.WatchAMatch;
				case "personPublicFolder": return ReportItemLinkMode.PersonPublicFolder;
				case "groupFolder": return ReportItemLinkMode.GroupFolder;
				case "calendarItem": return ReportItemLinkMode.CalendarItem;
				case "addCalendarItem": return ReportItemLinkMode.AddCalendarItem;
				case "groupMatchCenter": return ReportItemLinkMode.GroupMatchCenter;
				case "videos": return ReportItemLinkMode.Videos;
				case "matchCenter": return ReportItemLinkMode.MatchCenter;
				case "emailSecondary": return ReportItemLinkMode.EmailSecondary;
				case "call": return ReportItemLinkMode.Call;
				case "sms": return ReportItemLinkMode.SMS;
				case "email": return ReportItemLinkMode.Email;
				case "plannerPopupDailyBarChart_OverallLoad": return ReportItemLinkMode.PlannerPopupDailyBarChart_OverallLoad;
				case "plannerPopupWeeklyBarChart_OverallLoad": return ReportItemLinkMode.PlannerPopupWeeklyBarChart_OverallLoad;
				case "plannerPopupDailyLineAcuteChronicChart_OverallLoad": return ReportItemLinkMode.PlannerPopupDailyLineAcuteChronicChart_OverallLoad;
				case "plannerPopupDailyLineAcuteChronicTSBChart_OverallLoad": return ReportItemLinkMode.PlannerPopupDailyLineAcuteChronicTSBChart_OverallLoad;
				case "plannerPopupDailyBarChart_BallLoad": return ReportItemLinkMode.PlannerPopupDailyBarChart_BallLoad;
				case "plannerPopupWeeklyBarChart_BallLoad": return ReportItemLinkMode.PlannerPopupWeeklyBarChart_BallLoad;
				case "plannerPopupDailyLineAcuteChronicChart_BallLoad": return ReportItemLinkMode.PlannerPopupDailyLineAcuteChronicChart_BallLoad;
				case "plannerPopupDailyLineAcuteChronicTSBChart_BallLoad": return ReportItemLinkMode.PlannerPopupDailyLineAcuteChronicTSBChart_BallLoad;
				case "matchReport": return ReportItemLinkMode.MatchReport;
				case "matchReportPopup": return ReportItemLinkMode.MatchReportPopup;
				case "matchReportReplacePopup": return ReportItemLinkMode.MatchReportReplacePopup;
				case "webLink": return ReportItemLinkMode.WebLink;
				case "viewPlaylist": return ReportItemLinkMode.ViewPlaylist;
				case "viewPlaylistPopup": return ReportItemLinkMode.ViewPlaylistPopup;
				case "clubReport": return ReportItemLinkMode.ClubReport;
				case "clubReportPopup": return ReportItemLinkMode.ClubReportPopup;
				case "clubReportReplacePopup": return ReportItemLinkMode.ClubReportReplacePopup;
				case "generatePlaylist": return ReportItemLinkMode.GeneratePlaylist;
				case "generatePlaylistPopup": return ReportItemLinkMode.GeneratePlaylistPopup;
				case "allPersonsReport": return ReportItemLinkMode.AllPersonsReport;
				case "allPersonsReportPopup": return ReportItemLinkMode.AllPersonsReportPopup;
				case "allPersonsReportReplacePopup": return ReportItemLinkMode.AllPersonsReportReplacePopup;
				case "videoLibrary": return ReportItemLinkMode.VideoLibrary;
				case "videoLibraryPopup": return ReportItemLinkMode.VideoLibraryPopup;
				case "conversationThreadVideoPopup": return ReportItemLinkMode.ConversationThreadVideoPopup;
				case "conversationThreadVideoPopupUsingThreadSortOrder": return ReportItemLinkMode.ConversationThreadVideoPopupUsingThreadSortOrder;
				case "openInjuryVideo": return ReportItemLinkMode.OpenInjuryVideo;
				case "gameAnalysisPopupLink": return ReportItemLinkMode.GameAnalysisPopupLink;
			}
			
			// Reached for any unmatched text, including null. WriteXml then omits the attribute
			// for None.
			return ReportItemLinkMode.None;
		}

		/// <summary>
		/// The inverse of ReportItemAspect_Parse. WriteXml calls it only when Aspect is not
		/// AspectFit.
		/// </summary>
		internal static string ReportItemAspect_ToString(CoreAspect value)
		{
			switch (value)
			{
				case CoreAspect.AspectFill: return "aspectFill";
				case CoreAspect.AspectFit: return "aspectFit";
				case CoreAspect.Fill: return "fill";

				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// The inverse of ReportItemEditMode_Parse. It throws for None, which WriteXml never
		/// passes.
		/// </summary>
		internal static string ReportItemEditMode_ToString(ReportItemEditMode value)
		{
			switch (value)
			{
				case ReportItemEditMode.EditAssessmentSetValue: return "editAssessmentSetValue";
				case ReportItemEditMode.NewAssessmentSetValue: return "newAssessmentSetValue";
				case ReportItemEditMode.NewEditAssessmentSetValue: return "newEditAssessmentSetValue";

				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Must stay the exact mirror of ReportItemLinkMode_Parse. A mode missing here throws on
		/// save, and a name missing from the parser silently loads as None.
		/// </summary>
		internal static string ReportItemLinkMode_ToString(ReportItemLinkMode value)
		{
			switch (value)
			{
				case ReportItemLinkMode.ViewAssessment: return "assessment";
				case ReportItemLinkMode.NewAssessmentByAssessmentPerson: return "addAssessmentByAssessmentPerson";
				case ReportItemLinkMode.NewAssessment: return "addAssessment";
				case ReportItemLinkMode.PersonReport: return "personReport";
				case ReportItemLinkMode.AssessmentReport: return "assessmentReport";
				case ReportItemLinkMode.AssessmentReportPopup: return "assessmentReportPopup";
				case ReportItemLinkMode.AssessmentReportPopupWithAssessmentRowCondition: return "assessmentReportPopupWithAssessmentRowCondition";
				case ReportItemLinkMode.GroupReport: return "groupReport";
				case ReportItemLinkMode.GroupReportPopup: return "groupReportPopup";
				case ReportItemLinkMode.ViewConsultation: return "viewConsultation";
				case ReportItemLinkMode.MedicalDashboard: return "medicalDashboard";
				case ReportItemLinkMode.Notifications: return "notifications";
				case ReportItemLinkMode.MatchScoreCard: return "matchScoreCard";
				case ReportItemLinkMode.NewAssessmentPopupByAssessmentPerson: return "addAssessmentPopupByAssessmentPerson";
				case ReportItemLinkMode.NewAssessmentPopup: return "addAssessmentPopup";
				case ReportItemLinkMode.NewAssessmentPopupByEnvironmentPerson: return "addAssessmentPopupByEnvironmentPerson";
				case ReportItemLinkMode.NewAssessmentWizardPopup: return "addAssessmentWizardPopup";
				case ReportItemLinkMode.NewAssessmentWizardPopupByEnvironmentPerson: return "addAssessmentWizardPopupByEnvironmentPerson";
				case ReportItemLinkMode.EditAssessmentWizardPopup: return "editAssessmentWizardPopup";
				case ReportItemLinkMode.ViewAssessmentPopup: return "viewAssessmentPopup";
				case ReportItemLinkMode.PersonReportPopup: return "personReportPopup";
				case ReportItemLinkMode.PlannerTabLink_Bowling: return "plannerTabLink";
				case ReportItemLinkMode.PlannerTabLink_OverallLoad: return "plannerTabLinkOverallLoad";
				case ReportItemLinkMode.PlannerTabLink_IndividualCalendar: return "plannerTabLinkIndividualCalendar";
				case ReportItemLinkMode.Profile: return "profile";
				case ReportItemLinkMode.GroupReportReplacePopup: return "groupReportReplacePopup";
				case ReportItemLinkMode.AssessmentReportReplacePopup: return "assessmentReportReplacePopup";
				case ReportItemLinkMode.ViewPersonLayout: return "viewPersonLayout";
				case ReportItemLinkMode.PersonReportReplacePopup: return "personReportReplacePopup";
				case ReportItemLinkMode.Download: return "download";
				case ReportItemLinkMode.Camp: return "camp";
				case ReportItemLinkMode.ViewMedicalGeneric: return "viewMedicalGeneric";
				case ReportItemLinkMode.ViewMedicalGenericPopup: return "viewMedicalGenericPopup";
				case ReportItemLinkMode.GroupInjuryStatusPopup: return "groupInjuryStatusPopup";
				case ReportItemLinkMode.LinkedControl: return "linkedControl";
				case ReportItemLinkMode.EnvironmentReport: return "environmentReport";
				case ReportItemLinkMode.EnvironmentReportReplaceWithoutUpdatingNavigationStack: return "environmentReportReplaceWithoutUpdatingNavigationStack";
				case ReportItemLinkMode.EnvironmentReportPopup: return "environmentReportPopup";
				case ReportItemLinkMode.EnvironmentReportReplacePopup: return "environmentReportReplacePopup";
				case ReportItemLinkMode.EnvironmentReportReplaceWithAssessmentRowCondition: return "environmentReportReplaceWithAssessmentRowCondition";
				case ReportItemLinkMode.EnvironmentReportReplaceWithAssessmentCondition: return "environmentReportReplaceWithAssessmentCondition";
				case ReportItemLinkMode.SelectEvents: return "selectEvents";
				case ReportItemLinkMode.ViewVideo: return "viewVideo";
				case ReportItemLinkMode.EnvironmentReportPopupWithAssessmentCondition: return "environmentReportPopupWithAssessmentCondition";
				case ReportItemLinkMode.EnvironmentReportPopupWithAssessmentRowCondition: return "environmentReportPopupWithAssessmentRowCondition";
				case ReportItemLinkMode.GroupReportPopupWithPersonRowCondition: return "groupReportPopupWithPersonRowCondition";
				case ReportItemLinkMode.GroupReportWithSubGroups: return "groupReportWithSubGroups";
				case ReportItemLinkMode.GroupReportPopupWithSubGroups: return "groupReportPopupWithSubGroups";
				case ReportItemLinkMode.GroupReportReplacePopupWithSubGroups: return "groupReportReplacePopupWithSubGroups";
				case ReportItemLinkMode.CallMobilePhone: return "callMobilePhone";
				case ReportItemLinkMode.SMSMobilePhone: return "smsMobilePhone";
				case ReportItemLinkMode.CallHomePhone1: return "callHomePhone1";
				case ReportItemLinkMode.CallHomePhone2: return "callHomePhone2";
				case ReportItemLinkMode.CallWorkPhone: return "callWorkPhone";
				case ReportItemLinkMode.EmailPrimary: return "emailPrimary";
				case ReportItemLinkMode.ResourcesRootFolder: return "resourcesRootFolder";
				case ReportItemLinkMode.MatchView: return "matchView";
				case ReportItemLinkMode.WatchAMatch: return "watchAMatch";
				case ReportItemLinkMode.PersonPublicFolder: return "personPublicFolder";
				case ReportItemLinkMode.GroupFolder: return "groupFolder";
				case ReportItemLinkMode.CalendarItem: return "calendarItem";
				case ReportItemLinkMode.AddCalendarItem: return "addCalendarItem";
				case ReportItemLinkMode.GroupMatchCenter: return "groupMatchCenter";
				case ReportItemLinkMode.Videos: return "videos";
				case ReportItemLinkMode.MatchCenter: return "matchCenter";
				case ReportItemLinkMode.EmailSecondary: return "emailSecondary";
				case ReportItemLinkMode.Call: return "call";
				case ReportItemLinkMode.SMS: return "sms";
				case ReportItemLinkMode.Email: return "email";
				case ReportItemLinkMode.PlannerPopupDailyBarChart_OverallLoad: return "plannerPopupDailyBarChart_OverallLoad";
				case ReportItemLinkMode.PlannerPopupWeeklyBarChart_OverallLoad: return "plannerPopupWeeklyBarChart_OverallLoad";
				case ReportItemLinkMode.PlannerPopupDailyLineAcuteChronicChart_OverallLoad: return "plannerPopupDailyLineAcuteChronicChart_OverallLoad";
				case ReportItemLinkMode.PlannerPopupDailyLineAcuteChronicTSBChart_OverallLoad: return "plannerPopupDailyLineAcuteChronicTSBChart_OverallLoad";
				case ReportItemLinkMode.PlannerPopupDailyBarChart_BallLoad: return "plannerPopupDailyBarChart_BallLoad";
				case ReportItemLinkMode.PlannerPopupWeeklyBarChart_BallLoad: return "plannerPopupWeeklyBarChart_BallLoad";
				case ReportItemLinkMode.PlannerPopupDailyLineAcuteChronicChart_BallLoad: return "plannerPopupDailyLineAcuteChronicChart_BallLoad";
				case ReportItemLinkMode.PlannerPopupDailyLineAcuteChronicTSBChart_BallLoad: return "plannerPopupDailyLineAcuteChronicTSBChart_BallLoad";
				case ReportItemLinkMode.MatchReport: return "matchReport";
				case ReportItemLinkMode.MatchReportPopup: return "matchReportPopup";
				case ReportItemLinkMode.MatchReportReplacePopup: return "matchReportReplacePopup";
				case ReportItemLinkMode.WebLink: return "webLink";
				case ReportItemLinkMode.ViewPlaylist: return "viewPlaylist";
				case ReportItemLinkMode.ViewPlaylistPopup: return "viewPlaylistPopup";
				case ReportItemLinkMode.ClubReport: return "clubReport";
				case ReportItemLinkMode.ClubReportPopup: return "clubReportPopup";
				case ReportItemLinkMode.ClubReportReplacePopup: return "clubReportReplacePopup";
				case ReportItemLinkMode.GeneratePlaylist: return "generatePlaylist";
				case ReportItemLinkMode.GeneratePlaylistPopup: return "generatePlaylistPopup";
				case ReportItemLinkMode.AllPersonsReport: return "allPersonsReport";
				case ReportItemLinkMode.AllPersonsReportPopup: return "allPersonsReportPopup";
				case ReportItemLinkMode.AllPersonsReportReplacePopup: return "allPersonsReportReplacePopup";
				case ReportItemLinkMode.VideoLibrary: return "videoLibrary";
				case ReportItemLinkMode.VideoLibraryPopup: return "videoLibraryPopup";
				case ReportItemLinkMode.ConversationThreadVideoPopup: return "conversationThreadVideoPopup";
				case ReportItemLinkMode.ConversationThreadVideoPopupUsingThreadSortOrder: return "conversationThreadVideoPopupUsingThreadSortOrder";
				case ReportItemLinkMode.OpenInjuryVideo: return "openInjuryVideo";
				case ReportItemLinkMode.GameAnalysisPopupLink: return "gameAnalysisPopupLink";

				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// The casing of the names is mixed: "dataGrid" and "resourceHyperLink" are camel case
		/// while the others are all lower case. Matching is exact, so "datagrid" throws.
		/// </summary>
		private static ReportControlType ControlType_Parse(string value)
		{
			switch (value)
			{
				case "label": return ReportControlType.Label;
				case "image": return ReportControlType.Image;
				case "chart": return ReportControlType.Chart;
				case "grid": return ReportControlType.Grid;
				case "panel": return ReportControlType.Panel;
				case "dataGrid": return ReportControlType.DataGrid;
				case "videoplayer": return ReportControlType.VideoPlayer;
				case "dartfishlinkbutton": return ReportControlType.DartFishLinkButton;
				case "campregistrationcode": return ReportControlType.CampRegistrationCode;
				case "weblink": return ReportControlType.WebLink;
				case "playlist": return ReportControlType.Playlist;
				case "svg": return ReportControlType.SVG;
				case "gauge": return ReportControlType.Gauge;
				case "resourceHyperLink": return ReportControlType.ResourceHyperLink;
			}

			throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
		}

		/// <summary>
		/// Every type except None_ has a name, so WriteXml throws only for a control whose type was
		/// never set.
		/// </summary>
		private static string ControlType_ToString(ReportControlType value)
		{
			switch (value)
			{
				case ReportControlType.Label: return "label";
				case ReportControlType.Image: return "image";
				case ReportControlType.Chart: return "chart";
				case ReportControlType.Grid: return "grid";
				case ReportControlType.Panel: return "panel";
				case ReportControlType.DataGrid: return "dataGrid";
				case ReportControlType.VideoPlayer: return "videoplayer";
				case ReportControlType.DartFishLinkButton: return "dartfishlinkbutton";
				case ReportControlType.CampRegistrationCode: return "campregistrationcode";
				case ReportControlType.WebLink: return "weblink";
				case ReportControlType.Playlist: return "playlist";
				case ReportControlType.SVG: return "svg";
				case ReportControlType.Gauge: return "gauge";
				case ReportControlType.ResourceHyperLink: return "resourceHyperLink";
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Used only by the XML constructor. Left is the default and is never written.
		/// </summary>
		private static ReportControlAlignmentX AlignmentX_Parse(string value)
		{
			switch (value)
			{
				case "left": return ReportControlAlignmentX.Left;
				case "right": return ReportControlAlignmentX.Right;
				case "center": return ReportControlAlignmentX.Center;
				case "justify": return ReportControlAlignmentX.Justify;
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		private static string AlignmentX_ToString(ReportControlAlignmentX value)
		{
			switch (value)
			{
				case ReportControlAlignmentX.Left: return "left";
				case ReportControlAlignmentX.Right: return "right";
				case ReportControlAlignmentX.Center: return "center";
				case ReportControlAlignmentX.Justify: return "justify";
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Unknown and left alignments map to Left. The reverse conversion maps Justify to Left, so
		/// Justify is lost when converting to a layout field.
		/// </summary>
		public static ReportControlAlignmentX AlignmentX_FromHorizontalAlign(FieldLayoutHorizontalAlign value)
		{
			// Layout alignments other than Center and Right become Left.
			switch (value)
			{
				case FieldLayoutHorizontalAlign.Center: return ReportControlAlignmentX.Center;
				case FieldLayoutHorizontalAlign.Right: return ReportControlAlignmentX.Right;
				default: return ReportControlAlignmentX.Left;
			}
		}

		/// <summary>
		/// Justify has no layout counterpart and becomes Left, as does any unknown value.
		/// </summary>
		public static FieldLayoutHorizontalAlign AlignmentX_ToHorizontalAlign(ReportControlAlignmentX value)
		{
			switch (value)
			{
				case ReportControlAlignmentX.Right: return FieldLayoutHorizontalAlign.Right;
				case ReportControlAlignmentX.Center: return FieldLayoutHorizontalAlign.Center;
			}

			return FieldLayoutHorizontalAlign.Left;
		}

		/// <summary>
		/// Matching is exact. "resolvedValue" is the default and is not written by WriteXml.
		/// </summary>
		private static ReportExpressionNameTableMode ReportExpressionNameTableMode_Parse(string value)
		{
			switch (value)
			{
				case "none": return ReportExpressionNameTableMode.None;
				case "resolvedValue": return ReportExpressionNameTableMode.ResolvedValue;
				case "benchmarkDescription": return ReportExpressionNameTableMode.BenchmarkDescription;
				case "benchmarkBackColorArgb": return ReportExpressionNameTableMode.BenchmarkBackColorArgb;
				case "benchmarkForeColorArgb": return ReportExpressionNameTableMode.BenchmarkForeColorArgb;
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}
		private static string ReportExpressionNameTableMode_ToString(ReportExpressionNameTableMode value)
		{
			switch (value)
			{
				case ReportExpressionNameTableMode.None: return "none";
				case ReportExpressionNameTableMode.ResolvedValue: return "resolvedValue";
				case ReportExpressionNameTableMode.BenchmarkDescription: return "benchmarkDescription";
				case ReportExpressionNameTableMode.BenchmarkBackColorArgb: return "benchmarkBackColorArgb";
				case ReportExpressionNameTableMode.BenchmarkForeColorArgb: return "benchmarkForeColorArgb";
				default: throw new ArgumentOutOfRangeException(_attributeValue_Legacy, "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// Adds the benchmark set ids used by this control, and by its gauge or chart definition,
		/// to a list owned by the caller, which may collect across many controls.
		/// </summary>
		public void GetReferences(List<int> benchmarkSetIds)
		{
			// Collects each benchmark set id once. Zero and negative ids, and the 28 default, are
			// not references. The check is a linear search, so the list should stay small. Gauge
			// and chart definitions add their own ids after this control's.
			if ((BenchmarkSetId > 0) && (BenchmarkSetId != FP.UnknownId) && (benchmarkSetIds.IndexOf(BenchmarkSetId) < 0))
			{
				benchmarkSetIds.Add(BenchmarkSetId);
			}

			// Only gauge and chart definitions are asked for their references. The child controls
			// of a panel are not visited by this method.
			if (ControlDefinition != null)
			{
				switch (Type)
				{
					case ReportControlType.Gauge:
						((FenlaNor.AMS.Reporting.ReportGauge)ControlDefinition).GetReferences(benchmarkSetIds);
						break;
					case ReportControlType.Chart:
						((FenlaNor.AMS.Reporting.ReportChart)ControlDefinition).GetReferences(benchmarkSetIds);
						break;
				}
			}
		}

		/// <summary>
		/// An attribute is written only when it differs from the default the reader assumes. Any
		/// change to a reader default must also change the check here, or saved values will load
		/// differently.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			// Invariant culture keeps numbers in a form that the reader, which parses with the
			// same culture, accepts.
			IFormatProvider ifp = System.Globalization.CultureInfo.InvariantCulture;

			// The attributes below must be written before any child element, because XmlWriter
			// does not accept attributes after element content.
			writer.WriteStartElement(ElementName);

			// A null or empty name is left out and reads back as an empty string.
			if (!String.IsNullOrEmpty(Name)) writer.WriteAttributeString(_attributeName, Name);

			// Type and the four geometry values are written unconditionally, so the reader's
			// required-size check passes whenever the sizes are positive.
			writer.WriteAttributeString(_attributeType, ControlType_ToString(Type));
			writer.WriteAttributeString(_attributeLocationX, LocationX.ToString(ifp));
			writer.WriteAttributeString(_attributeLocationY, LocationY.ToString(ifp));
			writer.WriteAttributeString(_attributeSizeX, SizeX.ToString(ifp));
			writer.WriteAttributeString(_attributeSizeY, SizeY.ToString(ifp));
			if (!String.IsNullOrEmpty(FormatString)) writer.WriteAttributeString(_attributeFormatString, FormatString);

			// Any non-null dictionary is written, even an empty one. The empty string then reads
			// back as an empty dictionary rather than null.
			if(DartFishValues != null)
			{
				writer.WriteAttributeString(_attributeDartFishValues, DartFishValues_ToString(DartFishValues));
			}

			if (!string.IsNullOrEmpty(DartFishChannel))
			{
				writer.WriteAttributeString(_attributeDartFishChannel, DartFishChannel);
			}

			if (!string.IsNullOrEmpty(LinkValue))
			{
				writer.WriteAttributeString(_attributeLinkValue, LinkValue);
			}

			// Left is the reader's default, so only other alignments are written.
			if (AlignX != ReportControlAlignmentX.Left) writer.WriteAttributeString(_attributeAlignX, AlignmentX_ToString(AlignX));

			// 28 is the default on both sides and is not written. Any other id, including -1 and
			// 0, is written.
			if (BenchmarkSetId != FP.UnknownId) writer.WriteAttributeString(_attributeBenchmarkSetId, BenchmarkSetId.ToString(ifp));

			// Borders, Paddings and Corner radii
			if (BorderWidthLeft > 0) writer.WriteAttributeString(_attributeBorderWidthLeft, BorderWidthLeft.ToString(ifp));
			if (BorderWidthTop > 0) writer.WriteAttributeString(_attributeBorderWidthTop, BorderWidthTop.ToString(ifp));
			if (BorderWidthRight > 0) writer.WriteAttributeString(_attributeBorderWidthRight, BorderWidthRight.ToString(ifp));
			if (BorderWidthBottom > 0) writer.WriteAttributeString(_attributeBorderWidthBottom, BorderWidthBottom.ToString(ifp));

			if (PaddingLeft > 0) writer.WriteAttributeString(_attributePaddingLeft, PaddingLeft.ToString(ifp));
			if (PaddingTop > 0) writer.WriteAttributeString(_attributePaddingTop, PaddingTop.ToString(ifp));
			if (PaddingRight > 0) writer.WriteAttributeString(_attributePaddingRight, PaddingRight.ToString(ifp));
			if (PaddingBottom > 0) writer.WriteAttributeString(_attributePaddingBottom, PaddingBottom.ToString(ifp));

			// For example, all four radii at 6 write cornerRadius="6". A top-left radius of 6 with
			// the others at 0 writes only cornerRadiusTopLeft="6", and the other corners read back
			// as 0.
			if (CornerRadiusTopLeft > 0 || CornerRadiusTopRight > 0 || CornerRadiusBottomLeft > 0 || CornerRadiusBottomRight > 0)
			{
				// If all the corners radii are equal then only CornerRadius legacy is written.
				if (CornerRadiusTopLeft == CornerRadiusTopRight && CornerRadiusTopLeft == CornerRadiusBottomLeft && CornerRadiusTopLeft == CornerRadiusBottomRight)
				{
					writer.WriteAttributeString(_attributeCornerRadius, CornerRadiusTopLeft.ToString(ifp));
				}
				else
				{
					// Corners at 0 are omitted and read back as 0, because the legacy cornerRadius
					// attribute is not written on this path.
					if (CornerRadiusTopLeft > 0) writer.WriteAttributeString(_attributeCornerRadiusTopLeft, CornerRadiusTopLeft.ToString(ifp));
					if (CornerRadiusTopRight > 0) writer.WriteAttributeString(_attributeCornerRadiusTopRight, CornerRadiusTopRight.ToString(ifp));
					if (CornerRadiusBottomLeft > 0) writer.WriteAttributeString(_attributeCornerRadiusBottomLeft, CornerRadiusBottomLeft.ToString(ifp));
					if (CornerRadiusBottomRight > 0) writer.WriteAttributeString(_attributeCornerRadiusBottomRight, CornerRadiusBottomRight.ToString(ifp));
				}
			}

			// "1" is the reader's default visibility, so it is omitted. Any other text, even one
			// that also means visible, is written.
			if (_visibleExpressionRaw != "1") writer.WriteAttributeString(_attributeVisible, _visibleExpressionRaw);
			// Boolean attributes are written only in their non-default state, using ReportUtils'
			// attribute format, which ParseAttributeBoolean reads back.
			if (!KeepTogether) writer.WriteAttributeString(_attributeKeepTogether, ReportUtils.BooleanToAttributeString(KeepTogether));
			if (IsLocked) writer.WriteAttributeString(_attributeIsLocked, ReportUtils.BooleanToAttributeString(IsLocked));
			if (IsTextOverFlowEllipsis) writer.WriteAttributeString(_attributeIsTextOverFlowEllipsis, ReportUtils.BooleanToAttributeString(IsTextOverFlowEllipsis));
			if (!String.IsNullOrEmpty(ErrorText)) writer.WriteAttributeString(_attributeErrorText, ErrorText);
			// DisplayMode, TooltipPlacement and NameTableMode are each compared against the same
			// default that the XML constructor starts from.
			if (DisplayMode != DisplayMode.None) writer.WriteAttributeString(_attributeDisplayMode, DisplayMode_ToString(DisplayMode));
			if (TooltipPlacement != ReportItemTooltipPlacement.Right) writer.WriteAttributeString(_attributeTooltipPlacement, ReportItemTooltipPlacement_ToString(TooltipPlacement));
			if (!CanGrow) writer.WriteAttributeString(_attributeCanGrow, ReportUtils.BooleanToAttributeString(CanGrow));
			if (NameTableMode != ReportExpressionNameTableMode.ResolvedValue) writer.WriteAttributeString(_attributeNameTableMode, ReportExpressionNameTableMode_ToString(NameTableMode));

			// None is skipped, so ReportItemLinkMode_ToString is only reached for modes that have
			// a name.
			if (LinkMode != ReportItemLinkMode.None) writer.WriteAttributeString(_attributeReportItemLinkMode, ReportItemLinkMode_ToString(LinkMode));
			// Athletes matches the reader's default. Any other show mode, including Unknown, is
			// written, Unknown as "inherit".
			if (this.ReportLayoutLinkShowMode != FenlaNor.AMS.Metadata.AssessmentDefaultShowMode.Athletes) writer.WriteAttributeString(_attributeReportLayoutLinkShowMode, ReportItemShowMode_ToString(ReportLayoutLinkShowMode));
			// The key is saved inside the style value, so no separate key attribute is needed.
			if (this.AssessmentLayoutLinkDateStyle != ReportDateStyle.DaysBeforeDateNow) writer.WriteAttributeString(_attributeAssessmentLayoutLinkDateStyle, ReportDateStyle_ToString(AssessmentLayoutLinkDateStyle, AssessmentLayoutLinkDateKey));
			// Both link date styles compare against default(ReportDateStyle), the same value the
			// reader starts from when the attribute is absent.
			if (this.ReportLayoutLinkDateStartStyle != default(ReportDateStyle)) writer.WriteAttributeString(_attributeReportLayoutLinkDateStartStyle, ReportDateStyle_ToString(ReportLayoutLinkDateStartStyle, ReportLayoutLinkDateStartKey));
			if (this.ReportLayoutLinkDateEndStyle != default(ReportDateStyle)) writer.WriteAttributeString(_attributeReportLayoutLinkDateEndStyle, ReportDateStyle_ToString(ReportLayoutLinkDateEndStyle, ReportLayoutLinkDateEndKey));
			if (!string.IsNullOrEmpty(LinkPerson)) writer.WriteAttributeString(_attributeLinkPerson, LinkPerson);
			if (!string.IsNullOrEmpty(this.ReportLayoutLinkDateStartValue)) writer.WriteAttributeString(_attributeReportLayoutLinkDateStartValue, this.ReportLayoutLinkDateStartValue);
			
			// ZIndex and TabOrder are skipped at 0, which is also what a missing attribute reads
			// as.
			if (ZIndex != 0) writer.WriteAttributeString(_attributeZIndex, ZIndex.ToString(ifp));
			if (TabOrder != 0) writer.WriteAttributeString(_attributeTabOrder, TabOrder.ToString(ifp));
			// ConversationLayoutId and ReportLayoutLinkId are skipped only when they equal
			// FP.UnknownId.
			if (ConversationLayoutId != FP.UnknownId) writer.WriteAttributeString(_attributeConversationLayoutId, ConversationLayoutId.ToString(ifp));
			if (!string.IsNullOrEmpty(this.ReportLayoutLinkDateEndValue)) writer.WriteAttributeString(_attributeReportLayoutLinkDateEndValue, this.ReportLayoutLinkDateEndValue);
			if (this.ReportLayoutLinkId != FP.UnknownId) writer.WriteAttributeString(_attributeReportLayoutLinkId, this.ReportLayoutLinkId.ToString(ifp));
			// These three link ids are also skipped when they are 0, so a 0 reads back as 28.
			// ReportLayoutLinkId and ConversationLayoutId only skip 28.
			if (this.AssessmentLayoutLinkId != FP.UnknownId && this.AssessmentLayoutLinkId != 0) writer.WriteAttributeString(_attributeAssessmentLayoutLinkId, this.AssessmentLayoutLinkId.ToString(ifp));
			if (this.PersonSessionLayoutLinkId != FP.UnknownId && this.PersonSessionLayoutLinkId != 0) writer.WriteAttributeString(_attributePersonSessionLayoutLinkId, this.PersonSessionLayoutLinkId.ToString(ifp));
			if (this.PersonLayoutLinkId != FP.UnknownId && this.PersonLayoutLinkId != 0) writer.WriteAttributeString(_attributePersonLayoutLinkId, this.PersonLayoutLinkId.ToString(ifp));
			if (this.ReportLayoutLinkDateEndOffset != 0) writer.WriteAttributeString(_attributeReportLayoutLinkDateEndOffset, this.ReportLayoutLinkDateEndOffset.ToString(ifp));
			// Inherit is the reader's default for all three group settings, so only True or False
			// is written.
			if (this.ReportLayoutLinkCurrentGroupMembersOnly != CurrentGroupMembersOnly.Inherit) writer.WriteAttributeString(_attributeReportLayoutLinkCurrentGroupMembersOnly, CurrentGroupMembersOnly_ToString(ReportLayoutLinkCurrentGroupMembersOnly));
			if (this.ReportLayoutLinkIncludeSubGroupMembers != CurrentGroupMembersOnly.Inherit) writer.WriteAttributeString(_attributeReportLayoutLinkIncludeSubGroupMembers, CurrentGroupMembersOnly_ToString(ReportLayoutLinkIncludeSubGroupMembers));
			if (this.ReportLayoutLinkIncludeSubGroups != CurrentGroupMembersOnly.Inherit) writer.WriteAttributeString(_attributeReportLayoutLinkIncludeSubGroups, CurrentGroupMembersOnly_ToString(ReportLayoutLinkIncludeSubGroups));
			// The ascending flag is written only together with a sort control name. It is dropped
			// when the name is empty, and then reads back as false.
			if (!string.IsNullOrEmpty(this.ReportLayoutLinkSortByControlName))
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkSortByControlName, ReportLayoutLinkSortByControlName);
				if (this.ReportLayoutLinkSortByControlNameAscending) writer.WriteAttributeString(_attributeReportLayoutLinkSortByControlNameAscending, ReportUtils.BooleanToAttributeString(ReportLayoutLinkSortByControlNameAscending));
			}

			// UseCodeColors, CanScroll and IsHtml are written only when true.
			if (UseCodeColors) writer.WriteAttributeString(_attributeUseCodeColors, ReportUtils.BooleanToAttributeString(UseCodeColors));

			// EditMode is written only when it is not None, so the edit-mode writer is never
			// handed the value it has no name for.
			if (EditMode != ReportItemEditMode.None) writer.WriteAttributeString(_attributeEditMode, ReportItemEditMode_ToString(EditMode));
			if (Aspect != CoreAspect.AspectFit) writer.WriteAttributeString(_attributeAspect, ReportItemAspect_ToString(Aspect));
			if (CanScroll) writer.WriteAttributeString(_attributeCanScroll, ReportUtils.BooleanToAttributeString(CanScroll));
			if (IsHtml) writer.WriteAttributeString(_attirbuteIsHtml, ReportUtils.BooleanToAttributeString(IsHtml));

			// An empty accessibility name is omitted and reads back as an empty string.
			if (!String.IsNullOrEmpty(AccessibilityName)) writer.WriteAttributeString(_attributeAccessibilityName, AccessibilityName);

			// A literal with an empty string is treated as absent and is not written. The same
			// rule applies to the tooltip, link params, and the position, size, font-size and
			// border-width expressions below.
			if(LinkedControlExpression != null && (LinkedControlExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(LinkedControlExpression.LiteralStringValue)))
				LinkedControlExpression.WriteXml(writer, _childLinkedControlExpression);

			// Environment variables, conditions and filters are written in list order, and null
			// entries are skipped. The reader appends them in the order they appear.
			foreach (EnvironmentVariable environmentData in EnvironmentData)
			{
				if (environmentData != null)
					environmentData.WriteXml(writer);
			}

			foreach (LinkCondition linkCondition in FormulaConditionByBreakdownType)
			{
				if (linkCondition != null)
					linkCondition.WriteXml(writer);
			}

			foreach(LinkFilter filter in Filters)
			{
				if(filter != null)
					filter.WriteXml(writer);
			}
			
			// backColor, backColorExpression
			if (BackColorExpression != null)
			{
				// An expression takes precedence, and the plain colour is then not saved at all,
				// so it reads back as the field default.
				BackColorExpression.WriteXml(writer, _childBackColorExpression);
			}
			else if ((BackColorArgb & 0xff000000) != 0)
			{
				// Only colours with a non-zero top byte are written. For example, 0x00FFFFFF is
				// skipped and reads back as the field default.
				ReportColorXml.WriteXml(_childBackColor, BackColorArgb, writer);
			}

			// backColorHover, backColorHoverExpression
			if (BackColorHoverExpression != null)
			{
				BackColorHoverExpression.WriteXml(writer, _childBackColorHoverExpression);
			}
			else if ((BackColorHoverArgb & 0xff000000) != 0)
			{
				ReportColorXml.WriteXml(_childBackColorHover, BackColorHoverArgb, writer);
			}

			// foreColor, foreColorExpression
			if (ForeColorExpression != null)
			{
				// The fore colour is compared to its default exactly rather than by alpha, so a
				// fully transparent value such as 0 is still written.
				ForeColorExpression.WriteXml(writer, _childForeColorExpression);
			}
			else if ((ForeColorArgb) != (-16777216))
			{
				ReportColorXml.WriteXml(_childForeColor, ForeColorArgb, writer);
			}

			// foreColorHover, foreColorHoverExpression
			if (ForeColorHoverExpression != null)
			{
				ForeColorHoverExpression.WriteXml(writer, _childForeColorHoverExpression);
			}
			else if ((ForeColorHoverArgb & 0xff000000) != 0)
			{
				// The hover fore colour uses the alpha test, like the back colours. 16777215 and 0
				// are therefore both left out.
				ReportColorXml.WriteXml(_childForeColorHover, ForeColorHoverArgb, writer);
			}

			// borderColor, borderColorExpression
			if(BorderColorExpression != null)
			{
				BorderColorExpression.WriteXml(writer, _childBorderColorExpression);
			}
			else if(BorderColorArgb != (-16777216))
			{
				// Like the fore colour, the border colour is compared against its default exactly.
				ReportColorXml.WriteXml(_childBorderColor, BorderColorArgb, writer);
			}

			// tooltip
			if (Tooltip != null && (Tooltip.Type != ReportExpressionType.LiteralString || String.IsNullOrEmpty(Tooltip.LiteralStringValue) == false))
			{
				// A non-literal tooltip is written even if empty. A literal tooltip is written
				// only when it has text.
				Tooltip.WriteXml(writer, _childTooltip);
			}

			// Link Params
			if (LinkParams != null && (LinkParams.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(LinkParams.LiteralStringValue)))
			{
				// LinkParams follows the same literal rule as the tooltip.
				LinkParams.WriteXml(writer, _childLinkParams);
			}

			// locationXExpression
			if (LocationXExpression != null && (LocationXExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(LocationXExpression.LiteralStringValue))) LocationXExpression.WriteXml(writer, _childLocationXExpression);

			// locationYExpression
			if (LocationYExpression != null && (LocationYExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(LocationYExpression.LiteralStringValue))) LocationYExpression.WriteXml(writer, _childLocationYExpression);

			// sizeXExpression
			if (SizeXExpression != null && (SizeXExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(SizeXExpression.LiteralStringValue))) SizeXExpression.WriteXml(writer, _childSizeXExpression);

			// sizeYExpression
			if (SizeYExpression != null && (SizeYExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(SizeYExpression.LiteralStringValue))) SizeYExpression.WriteXml(writer, _childSizeYExpression);

			// fontSizeExpression
			if (FontSizeExpression != null && (FontSizeExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(FontSizeExpression.LiteralStringValue))) FontSizeExpression.WriteXml(writer, _childFontSizeExpression);

			// Border, Padding and CornerRadius
			// borderWidthLeftExpression
			if (BorderWidthLeftExpression != null && (BorderWidthLeftExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(BorderWidthLeftExpression.LiteralStringValue))) BorderWidthLeftExpression.WriteXml(writer, _childBorderWidthLeftExpression);

			// borderWidthTopExpression
			if (BorderWidthTopExpression != null && (BorderWidthTopExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(BorderWidthTopExpression.LiteralStringValue))) BorderWidthTopExpression.WriteXml(writer, _childBorderWidthTopExpression);

			// borderWidthRightExpression
			if (BorderWidthRightExpression != null && (BorderWidthRightExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(BorderWidthRightExpression.LiteralStringValue))) BorderWidthRightExpression.WriteXml(writer, _childBorderWidthRightExpression);

			// borderWidthBottomExpression
			if (BorderWidthBottomExpression != null && (BorderWidthBottomExpression.Type != ReportExpressionType.LiteralString || !String.IsNullOrEmpty(BorderWidthBottomExpression.LiteralStringValue))) BorderWidthBottomExpression.WriteXml(writer, _childBorderWidthBottomExpression);
		
			// expression
			if (Expression != null) Expression.WriteXml(writer, _childExpression);
				
			// Font is written only for these text-bearing types, and only when it differs from the
			// default. Other types lose any custom font on save, and their font reads back as the
			// default.
			switch(Type)
			{
				case ReportControlType.Label:
				case ReportControlType.WebLink:
				case ReportControlType.ResourceHyperLink:
					// FontsAreEquivalent decides what counts as default. A font that matches the
					// default in every compared property is left out.
					if (Font != null && FenlaNor.AMS.Reporting.ReportFontXml.FontsAreEquivalent(Font, FenlaNor.AMS.Reporting.ReportFontXml.Default) == false)
						Font.WriteXml(writer);
					break;
			}

			// ControlDefinition is cast by Type, so its runtime type must match: ReportGauge,
			// ReportChart, SvgSettings, ReportGrid, or ReportControl[] for a panel. A mismatch
			// throws InvalidCastException here. Definitions of other types are not written.
			if (ControlDefinition != null)
			{
				// Grid, Label and the other types without a case write no definition, even if
				// ControlDefinition holds something.
				switch (Type)
				{
					case ReportControlType.Gauge:
						((ReportGauge)ControlDefinition).WriteXml(writer, false);
						break;

					case ReportControlType.Chart:
						((ReportChart)ControlDefinition).WriteXml(writer, false);
						break;

					case ReportControlType.SVG:
						((FenlaNor.AMS.Layouts.SvgSettings)ControlDefinition).WriteXml(writer);
						break;

					case ReportControlType.DataGrid:
						((FenlaNor.AMS.Reporting.ReportGrid)ControlDefinition).WriteXml(writer);
						break;

					case ReportControlType.Panel:
						// Each child is written as a nested "control" element through this same
						// method, in array order, which the reader restores as the same order.
						foreach (ReportControl childControl in (ReportControl[])ControlDefinition)
							childControl.WriteXml(writer);
						break;
				}
			}

			// Closes the element opened at the top. The reader expects everything above to sit
			// inside this one element.
			writer.WriteEndElement();
		}
	}
}

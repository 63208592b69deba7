/*
 * Holds one report section, such as a header, detail or footer band, and reads it from and writes
 * it to a "canvas" XML element. The XML constructor reads attributes into locals and validates
 * them before assigning fields, then reads child elements: controls, colours, size expressions,
 * link conditions and environment variables. WriteXml emits only values that differ from the
 * parser's defaults, so omitted attributes read back as the same defaults. The remaining methods
 * work on the control list: resolving data sources, ordering formula controls for evaluation,
 * finding controls with dynamic expressions, and building a name lookup.
 */
using System;
using System.Globalization;
using System.Xml;
using DalneTor.Core;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// Instances come only from CreateDefault or CreateFromXml, because both constructors are
	/// private.
	/// </summary>
	public sealed class ReportCanvas
	{
		public const string ElementName = "canvas";
		const string _attributeType = "type";
		const string _attributeName = "name";
		const string _attributeSizeX = "sizeX";
		const string _attributeSizeY = "sizeY";
		const string _attributeVisible = "visible";
		const string _childControl = "control";
		const string _childBackColor = "backColor";
		const string _childBackColorHover = "backColorHover";
		const string _childBackColorExpression = "backColorExpression";
		const string _childBackColorHoverExpression = "backColorHoverExpression";
		const string _childSizeXExpression = "sizeXExpression";
		const string _childSizeYExpression = "sizeYExpression";
		const string _childLinkCondition = "linkCondition";
		const string _childEnvironmentVariable = "environmentVariable";
		const string _attributeBackgroundImageId = "backgroundImageId";
		const string _attributeReportLayoutLinkId = "reportLayoutLinkId";
		const string _attributeAssessmentLayoutLinkId = "assessmentLayoutLinkId";
		const string _attributeReportLayoutLinkDateEndOffset = "reportLayoutLinkDateEndOffset";
		const string _attributeReportLayoutLinkShowMode = "reportLayoutLinkShowMode";
		const string _attributeReportItemLinkMode = "reportItemLinkMode";
		const string _attributeAssessmentLayoutLinkDateStyle = "assessmentLayoutLinkDateStyle";
		const string _attributeReportLayoutLinkCurrentGroupMembersOnly = "reportLayoutLinkCurrentGroupMembersOnly";
		const string _attributeReportLayoutLinkIncludeSubGroupMembers = "reportLayoutLinkIncludeSubGroupMembers";
		const string _attributeReportLayoutLinkIncludeSubGroups = "reportLayoutLinkIncludeSubGroups";
		const string _attributeReportLayoutLinkSortByControlName = "reportLayoutLinkSortByControlName";
		const string _attributeReportLayoutLinkSortByControlNameAscending = "reportLayoutLinkSortByControlNameAscending";
		const string _attributeLinkedControl_deprecated = "linkedControl";
		const string _attributeReportLayoutLinkDateStartStyle = "reportLayoutLinkDateStartStyle";
		const string _attributeReportLayoutLinkDateEndStyle = "reportLayoutLinkDateEndStyle";
		const string _attributeReportLayoutLinkDateStartValue = "reportLayoutLinkDateStartValue";
		const string _attributeReportLayoutLinkDateEndValue = "reportLayoutLinkDateEndValue";
		const string _attributeConversationLayoutId = "conversationLayoutId";
		const string _childLinkedControlExpression = "linkedControlExpression";

		/// <summary>
		/// Builds an empty canvas with zero size and no controls, named from Type_GetDefaultName;
		/// for types without a default name, Name ends up null.
		/// </summary>
		public static ReportCanvas CreateDefault(ReportCanvasType canvasType)
		{
			return new ReportCanvas(canvasType);
		}

		private ReportCanvas(ReportCanvasType newType)
		{
			Type = newType;
			Name = Type_GetDefaultName(newType);
		}

		/// <summary>
		/// The reader must be positioned on a "canvas" start element; on return it has moved past
		/// the whole element.
		/// </summary>
		public static ReportCanvas CreateFromXml(XmlReader reader)
		{
			return new ReportCanvas(reader);
		}

		/// <summary>
		/// Attributes are collected into locals first, so an exception during validation leaves no
		/// half-built instance in use.
		/// </summary>
		private ReportCanvas(XmlReader reader)
		{

			#region Parse XML

			if (reader.NodeType != XmlNodeType.Element || reader.Name != ElementName)
			{
				throw new InvalidOperationException("Invalid node = " + reader.NodeType.ToString() + "/" + reader.Name);
			}

			// Numeric attributes are parsed with the invariant culture, so a value such as "1,200"
			// throws instead of being read differently on another locale.
			var CC = CultureInfo.InvariantCulture;
			// These initial values mirror the field defaults and what WriteXml omits, so an absent
			// attribute reads back as the value that was not written.
			var newType = ReportCanvasType.None_;
			var newName = string.Empty;
			var newSizeX = 0;
			var newSizeY = 0;
			var newVisibleExpressionRaw = "1";
			var newAssessmentLayoutLinkId = FP.UnknownId;
			var newBackgroundImageId = FP.UnknownId;
			var newReportLayoutLinkId = FP.UnknownId;
			var newConversationLayoutId = FP.UnknownId;
			// A cast of -1 marks the link mode as unset; WriteXml writes the attribute only when
			// the value differs from it.
			var newReportItemLinkMode = (ReportItemLinkMode)(-1);
			var newReportLayoutLinkDateEndOffset = 0;
			var newReportLayoutLinkShowMode = AssessmentDefaultShowMode.Athletes;
			var newCurrentGroupMembersOnly = CurrentGroupMembersOnly.Inherit;
			var newIncludeSubGroupMembers = CurrentGroupMembersOnly.Inherit;
			var newIncludeSubGroups = CurrentGroupMembersOnly.Inherit;
			string newSortByControlName = null;
			var newSortByControlNameAscending = false;
			var newDateStyle = ReportDateStyle.DaysBeforeDateNow;
			var newDateKey = string.Empty;
			var newDateStartStyle = ReportDateStyle.Literal;
			var newDateEndStyle = ReportDateStyle.Literal;
			var newDateStartValue = string.Empty;
			var newDateEndValue = string.Empty;
			var newDateStartKey = string.Empty;
			var newDateEndKey = string.Empty;
			// The constructor assigns this same list object to FormulaConditionByBreakdownType
			// before the children are read, so link conditions added later in the child loop land
			// in the field.
			var newFormulaConditionByBreakdownType = new System.Collections.Generic.List<LinkCondition>();

			#region Read attributes

			// Attribute names outside the switch are ignored without error.
			if (reader.MoveToFirstAttribute())
			{
				do
				{
					switch (reader.Name)
					{
						case _attributeType:
							newType = Type_Parse(reader.Value);
							break;

						case _attributeName:
							newName = reader.Value.ToString();
							break;

						case _attributeSizeX:
							newSizeX = Int32.Parse(reader.Value, CC);
							break;

						case _attributeSizeY:
							newSizeY = Int32.Parse(reader.Value, CC);
							break;

						case _attributeVisible:
							newVisibleExpressionRaw = reader.Value;
							break;

						case _attributeReportLayoutLinkId:
							newReportLayoutLinkId = Int32.Parse(reader.Value, CC);
							break;

						case _attributeConversationLayoutId:
							newConversationLayoutId = Int32.Parse(reader.Value, CC);
							break;

						case _attributeAssessmentLayoutLinkId:
							newAssessmentLayoutLinkId = Int32.Parse(reader.Value, CC);
							break;

						case _attributeReportLayoutLinkDateEndOffset:
							newReportLayoutLinkDateEndOffset = Int32.Parse(reader.Value, CC);
							break;

						case _attributeReportLayoutLinkShowMode:
							newReportLayoutLinkShowMode = ReportControl.ReportItemShowMode_Parse(reader.Value);
							break;

						case _attributeReportItemLinkMode:
							newReportItemLinkMode = ReportControl.ReportItemLinkMode_Parse(reader.Value);
							break;

						case _attributeReportLayoutLinkCurrentGroupMembersOnly:
							newCurrentGroupMembersOnly = ReportControl.CurrentGroupMembersOnly_Parse(reader.Value);
							break;

						case _attributeReportLayoutLinkIncludeSubGroupMembers:
							newIncludeSubGroupMembers = ReportControl.CurrentGroupMembersOnly_Parse(reader.Value);
							break;

						case _attributeReportLayoutLinkIncludeSubGroups:
							newIncludeSubGroups = ReportControl.CurrentGroupMembersOnly_Parse(reader.Value);
							break;

						case _attributeReportLayoutLinkSortByControlName:
							newSortByControlName = reader.Value;
							break;

						case _attributeReportLayoutLinkSortByControlNameAscending:
							newSortByControlNameAscending = ReportUtils.ParseAttributeBoolean(reader.Value);
							break;

						case _attributeAssessmentLayoutLinkDateStyle:
							ReportControl.ReportDateStyle_Parse(reader.Value, out newDateStyle, out newDateKey
								);
							break;

						case _attributeReportLayoutLinkDateStartStyle:
							ReportControl.ReportDateStyle_Parse(reader.Value, out newDateStartStyle, out newDateStartKey
								);
							break;

						case _attributeReportLayoutLinkDateEndStyle:
							ReportControl.ReportDateStyle_Parse(reader.Value, out newDateEndStyle, out newDateEndKey
								);
							break;

						case _attributeReportLayoutLinkDateStartValue:
							newDateStartValue = reader.Value;
							break;

						case _attributeReportLayoutLinkDateEndValue:
							newDateEndValue = reader.Value;
							break;

						case _attributeLinkedControl_deprecated:
							// Legacy. Cannot overwrite preferred linkedControlExpression.
							if (LinkedControlExpression == null)
							{
								// Wraps the raw value in double quotes so it becomes a
								// string-literal formula; for example linkedControl="Score"
								// becomes the formula "Score" in quotes. Attributes are read
								// before children, so a linkedControlExpression child later
								// replaces this value.
								LinkedControlExpression = ReportExpression.CreateFormula("\"" + reader.Value + "\"");
							}
							break;

						case _attributeBackgroundImageId:
							newBackgroundImageId = Int32.Parse(reader.Value, CC);
							break;
					}
				} while (reader.MoveToNextAttribute());
				// Returns the reader from the last attribute to the element itself, which the
				// later IsEmptyElement and Read calls need.
				reader.MoveToElement();
			}

			// A missing type attribute leaves None_ here; an unknown value has already thrown from
			// Type_Parse.
			if (newType == ReportCanvasType.None_)
			{
				throw new InvalidOperationException("Missing/invalid type = " + newType.ToString());
			}

			// An empty or absent name falls back to the type's default name. GroupFooter and the
			// type mapped from "groupHeader" have no default, so those canvases must carry a name
			// attribute or parsing fails.
			if (String.IsNullOrEmpty(newName))
			{
				newName = Type_GetDefaultName(newType);
				if (String.IsNullOrEmpty(newName))
				{
					throw new InvalidOperationException("Missing name");
				}
			}

			// Zero is accepted and means no size; WriteXml omits zero sizes.
			if (newSizeX < 0)
			{
				throw new InvalidOperationException("Missing/invalid sizeX = " + newSizeX.ToString());
			}

			if (newSizeY < 0)
			{
				throw new InvalidOperationException("Missing/invalid sizeY = " + newSizeY.ToString());
			}

			Type = newType;
			Name = newName;
			SizeX = newSizeX;
			SizeY = newSizeY;
			VisibleExpressionRaw = newVisibleExpressionRaw;

			BackgroundImageId = newBackgroundImageId;
			ReportLayoutLinkId = newReportLayoutLinkId;
			AssessmentLayoutLinkId = newAssessmentLayoutLinkId;
			ReportLayoutLinkDateEndOffset = newReportLayoutLinkDateEndOffset;
			ConversationLayoutId = newConversationLayoutId;
			ReportLayoutLinkShowMode = newReportLayoutLinkShowMode;
			LinkMode = newReportItemLinkMode;
			ReportLayoutLinkCurrentGroupMembersOnly = newCurrentGroupMembersOnly;
			ReportLayoutLinkIncludeSubGroupMembers = newIncludeSubGroupMembers;
			ReportLayoutLinkIncludeSubGroups = newIncludeSubGroups;
			ReportLayoutLinkSortByControlName = newSortByControlName;
			ReportLayoutLinkSortByControlNameAscending = newSortByControlNameAscending;
			AssessmentLayoutLinkDateStyle = newDateStyle;
			AssessmentLayoutLinkDateKey = newDateKey;
			ReportLayoutLinkDateEndStyle = newDateEndStyle;
			ReportLayoutLinkDateStartStyle = newDateStartStyle;
			ReportLayoutLinkDateStartValue = newDateStartValue;
			ReportLayoutLinkDateEndValue = newDateEndValue;
			ReportLayoutLinkDateStartKey = newDateStartKey;
			ReportLayoutLinkDateEndKey = newDateEndKey;
			FormulaConditionByBreakdownType = newFormulaConditionByBreakdownType;

			#endregion

			#region Read child elements

			// Controls stays null until the first control child arrives; the final Array.Resize
			// turns null into an empty array, so a canvas with no controls ends with a zero-length
			// array.
			Controls = null;
			var controlCount = 0;
			// For a self-closing element there are no children, and only the Read after this block
			// is needed to move past it.
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				// The loop stops at the canvas end tag; None guards against running off the end of
				// the input.
				while (reader.NodeType != XmlNodeType.None && reader.NodeType != XmlNodeType.EndElement)
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						switch (reader.Name)
						{
							case _childControl:
								// The buffer starts at four slots and doubles when full; for
								// example the fifth control finds Length 4 and count 4 and resizes
								// to 8, and the sixth through eighth reuse that space.
								if (Controls == null)
								{
									Controls = new ReportControl[4];
								}
								else if (Controls.Length <= controlCount)
								{
									Array.Resize(ref Controls, 2 * controlCount);
								}
								Controls[controlCount] = ReportControl.CreateFromXml(reader);
								controlCount++;
								break;

							case _childBackColor:
								this.BackColorArgb = ReportColorXml.ParseXml(reader, _childBackColor);
								break;

							case _childBackColorHover:
								this.BackColorHoverArgb = ReportColorXml.ParseXml(reader, _childBackColorHover);
								break;

							case _childBackColorExpression:
								this.BackColorExpression = ReportExpression.CreateFromXml(reader, _childBackColorExpression);
								break;

							case _childBackColorHoverExpression:
								this.BackColorHoverExpression = ReportExpression.CreateFromXml(reader, _childBackColorHoverExpression);
								break;

							case _childSizeXExpression:
								this.SizeXExpression = ReportExpression.CreateFromXml(reader, _childSizeXExpression);
								break;

							case _childSizeYExpression:
								this.SizeYExpression = ReportExpression.CreateFromXml(reader, _childSizeYExpression);
								break;

							case _childLinkCondition:
								newFormulaConditionByBreakdownType.Add(new LinkCondition(reader));
								break;

							case _childEnvironmentVariable:
								this.EnvironmentData.Add(new EnvironmentVariable(reader));
								break;

							case _childLinkedControlExpression:
								this.LinkedControlExpression = ReportExpression.CreateFromXml(reader, _childLinkedControlExpression);
								break;

							default:
								reader.Skip();
								break;
						}
						// Element cases skip the Read below, so every case must leave the reader
						// past its own element, as Skip does for unknown names; non-element nodes
						// such as whitespace and comments are stepped over by the Read.
						continue;
					}
					reader.Read();
				}
			}

			// Consumes the canvas end tag, or the empty element itself, so the caller's reader is
			// on the next sibling.
			reader.Read();
			// Trims the growth slack; with seven controls in an 8-slot buffer, the array ends at
			// length 7.
			Array.Resize(ref Controls, controlCount);

			#endregion

			#endregion

		}

		/// <summary>
		/// Readonly, so the type is fixed once a constructor has run.
		/// </summary>
		public readonly ReportCanvasType Type = ReportCanvasType.None_;
		public string Name = "";
		public int SizeX = 0;
		public int SizeY = 0;
		public ReportExpression SizeXExpression;
		public ReportExpression SizeYExpression;
		/// <summary>
		/// Null if either VisibleExpressionConstant or the expression is unsupported.
		/// </summary>
		FenlaNor.AMS.Expressions.Expression _visibleExpressionDynamic = null;
		/// <summary>
		/// The raw text is the source of truth; the constant flag and the parsed expression are
		/// derived from it by the VisibleExpressionRaw setter.
		/// </summary>
		string _visibleExpressionRaw = "1";
		private bool _visibleExpressionConstant = true;
		/// <summary>
		/// True initially because the default "1" needs no dynamic expression; the setter clears it
		/// so the next GetVisibleExpressionDynamic call parses again.
		/// </summary>
		private bool _visibleExpressionParsed = true;
		public ReportControl[] Controls = new ReportControl[0];
		public ReportExpression BackColorExpression;
		public ReportExpression BackColorHoverExpression;

		/// <summary>
		/// The alpha byte is zero, so WriteXml does not write this default: 0x00FFFFFF masked with
		/// 0xFF000000 gives 0.
		/// </summary>
		public int BackColorArgb = unchecked(0xFFFFFF);

		public int BackColorHoverArgb = unchecked(0xFFFFFF);

		public ReportExpression LinkedControlExpression;
		public int ReportLayoutLinkDateEndOffset;
		public int BackgroundImageId = FP.UnknownId;
		public int ReportLayoutLinkId = FP.UnknownId;
		public int AssessmentLayoutLinkId = FP.UnknownId;
		public ReportItemLinkMode LinkMode = (ReportItemLinkMode)(-1);
		public int ConversationLayoutId = FP.UnknownId;
		public AssessmentDefaultShowMode ReportLayoutLinkShowMode = AssessmentDefaultShowMode.Athletes;
		public CurrentGroupMembersOnly ReportLayoutLinkCurrentGroupMembersOnly = CurrentGroupMembersOnly.Inherit;
		public CurrentGroupMembersOnly ReportLayoutLinkIncludeSubGroupMembers = CurrentGroupMembersOnly.Inherit;
		public CurrentGroupMembersOnly ReportLayoutLinkIncludeSubGroups = CurrentGroupMembersOnly.Inherit;
		public string ReportLayoutLinkSortByControlName = "";
		public bool ReportLayoutLinkSortByControlNameAscending;
		public ReportDateStyle AssessmentLayoutLinkDateStyle = ReportDateStyle.DaysBeforeDateNow;
		public string AssessmentLayoutLinkDateKey = "";
		public ReportDateStyle ReportLayoutLinkDateStartStyle = ReportDateStyle.Literal;
		public ReportDateStyle ReportLayoutLinkDateEndStyle = ReportDateStyle.Literal;
		public string ReportLayoutLinkDateStartValue = "";
		public string ReportLayoutLinkDateEndValue = "";
		public string ReportLayoutLinkDateStartKey = "";
		public string ReportLayoutLinkDateEndKey = "";
		/// <summary>
		/// Shares its list object with the parser local during XML construction, as noted above.
		/// </summary>
		public System.Collections.Generic.List<LinkCondition> FormulaConditionByBreakdownType = new System.Collections.Generic.List<LinkCondition>();

		public System.Collections.Generic.List<EnvironmentVariable> EnvironmentData = new System.Collections.Generic.List<EnvironmentVariable>();

		#region Properties

		public string VisibleExpressionRaw
		{
			get
			{
				return _visibleExpressionRaw;
			}
			// Each assignment recomputes the constant value, with true as the fallback when the
			// text is not a constant, and drops any cached parsed expression so it cannot go
			// stale.
			set
			{
				_visibleExpressionRaw = value;
				_visibleExpressionConstant = FenlaNor.AMS.Metadata.LayoutField.ParseBooleanExpressionAsConstant(value, defaultValue: true);
				_visibleExpressionDynamic = null;
				_visibleExpressionParsed = false;
			}
		}

		public bool VisibleExpressionConstant
		{
			get { return _visibleExpressionConstant; }
		}

		/// <summary>
		/// Parses lazily on the first call after the raw text changes, then returns the cached
		/// result; later calls reuse that result even if they pass different externalFunctions.
		/// Parse errors are discarded, so the result may be null.
		/// </summary>
		public FenlaNor.AMS.Expressions.Expression GetVisibleExpressionDynamic(FenlaNor.AMS.Expressions.IExpressionFunctions externalFunctions)
		{
			if (!_visibleExpressionParsed)
			{
				var error = "";
				FenlaNor.AMS.Expressions.Expression.TryParse(_visibleExpressionRaw, externalFunctions, out _visibleExpressionDynamic, out error);
				_visibleExpressionParsed = true;
			}
			return _visibleExpressionDynamic;
		}

		#endregion

		#region Methods
		#region GetReferences

		/// <summary>
		/// Appends rather than clears, so callers can gather ids from several canvases into one
		/// list; each control adds its own references.
		/// </summary>
		public void GetReferences(System.Collections.Generic.List<int> benchmarkSetIds)
		{
			foreach (var c in ReportCanvasAdapter.GetAllControls(this.Controls))
			{
				c.GetReferences(benchmarkSetIds);
			}
		}

		#endregion
		#region *Type*

		/// <summary>
		/// Maps XML type names to enum values; note that "groupHeader" maps to DefaultCount_, and
		/// Type_ToString maps it back the same way, so the name survives a round trip. Unknown
		/// names throw, which aborts the whole canvas parse.
		/// </summary>
		private static ReportCanvasType Type_Parse(string value)
		{
			switch (value)
			{
				case "emptyDataSource": return ReportCanvasType.EmptyDataSource;
				case "reportHeader": return ReportCanvasType.ReportHeader;
				case "pageHeader": return ReportCanvasType.PageHeader;
				case "groupHeader": return ReportCanvasType.DefaultCount_;
				case "detail": return ReportCanvasType.Detail;
				case "groupFooter": return ReportCanvasType.GroupFooter;
				case "pageFooter": return ReportCanvasType.PageFooter;
				case "reportFooter": return ReportCanvasType.ReportFooter;
				default:
					throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value);
			}
		}

		/// <summary>
		/// WriteXml calls this for the canvas type, so a canvas whose Type has no case here cannot
		/// be written.
		/// </summary>
		private static string Type_ToString(ReportCanvasType value)
		{
			switch (value)
			{
				case ReportCanvasType.EmptyDataSource: return "emptyDataSource";
				case ReportCanvasType.ReportHeader: return "reportHeader";
				case ReportCanvasType.PageHeader: return "pageHeader";
				case ReportCanvasType.DefaultCount_: return "groupHeader";
				case ReportCanvasType.Detail: return "detail";
				case ReportCanvasType.GroupFooter: return "groupFooter";
				case ReportCanvasType.PageFooter: return "pageFooter";
				case ReportCanvasType.ReportFooter: return "reportFooter";
				default:
					throw new ArgumentOutOfRangeException("value", "Unexpected value = " + value.ToString());
			}
		}

		/// <summary>
		/// Returns null for GroupFooter, DefaultCount_ and any other unlisted type; callers treat
		/// null or empty as having no default.
		/// </summary>
		private static string Type_GetDefaultName(ReportCanvasType value)
		{
			switch (value)
			{
				case ReportCanvasType.EmptyDataSource: return "EmptyDataSource";
				case ReportCanvasType.ReportHeader: return "ReportHeader";
				case ReportCanvasType.PageHeader: return "PageHeader";
				case ReportCanvasType.Detail: return "Detail";
				case ReportCanvasType.PageFooter: return "PageFooter";
				case ReportCanvasType.ReportFooter: return "ReportFooter";
				default: return null;
			}
		}

		#endregion
		#region ResolveDataSources

		/// <summary>
		/// Returns one entry per control whose expression has a data source, in the order
		/// GetAllControls yields them; duplicates are not removed, and controls without a source
		/// are left out.
		/// </summary>
		public ReportDataSource[] ResolveDataSources()
		{
			var src = ReportCanvasAdapter.GetAllControls(this.Controls);
			var dst = new ReportDataSource[src.Length];
			var dstCount = 0;
			for (var i = 0; i < src.Length; i++)
			{
				var ds = src[i].Expression == null ? null : src[i].Expression.DataSource;
				if (ds != null)
				{
					dst[dstCount] = ds;
					dstCount++;
				}
			}

			// Trims the array, which was sized for the worst case where every control has a
			// source.
			Array.Resize(ref dst, dstCount);
			return dst;
		}
		#endregion
		/// <summary>
		/// Returns every index of the controls argument exactly once, in three groups: first the
		/// controls with no parsed formula, in original order, then the formula controls in
		/// dependency order, then the Gauge, Chart, SVG and DataGrid controls. For example, with a
		/// label at 0, formula controls at 1 and 3, and a chart at 2, if control 1 references
		/// control 3 the result is 0, 3, 1, 2.
		/// </summary>
		public int[] GetControlIndexesInEvaluationOrder(FenlaNor.AMS.Expressions.IExpressionFunctions externalFunctions, ReportControl[] controls)
		{
			var retValue = new int[controls.Length];
			var returnCount = 0;

			var noReferenceCount = 0;
			var noReferenceControlIndexes = new int[controls.Length];

			var allNames = new string[controls.Length];
			var controlIndexByCalculationOrder = new int[controls.Length];
			var expressionByIndex = new FenlaNor.AMS.Expressions.Expression[controls.Length];
			var calcCount = 0;

			#region Gather references

			for (var i = 0; i < controls.Length; i++)
			{

				// Skip these types.
				var isSkipped = false;
				switch (controls[i].Type)
				{
					case ReportControlType.Gauge:
					case ReportControlType.Chart:
					case ReportControlType.SVG:
					case ReportControlType.DataGrid:
						isSkipped = true;
						break;
					default:
						break;
				}
				FenlaNor.AMS.Expressions.Expression formulaExpression = null;
				var expr = controls[i].Expression;
				// Skipped types never have their formula parsed, so they always fall into the last
				// group even if they carry a formula.
				if (!isSkipped && expr != null && expr.Type == ReportExpressionType.Formula)
				{
					formulaExpression = expr.GetFormulaExpression(externalFunctions);
				}

				// A formula that GetFormulaExpression returns as null is treated like a
				// non-formula control and placed in the first group.
				if (formulaExpression != null)
				{
					// The calculation slots are dense from 0 to calcCount-1, and this array maps
					// each slot back to its index in controls.
					controlIndexByCalculationOrder[calcCount] = i;
					allNames[calcCount] = controls[i].Name; // When impossible to parse, may be an empty string.
					expressionByIndex[calcCount] = formulaExpression;
					calcCount++;
				}
				else if (isSkipped)
				{
					noReferenceControlIndexes[noReferenceCount] = i;
					noReferenceCount++;
				}
				else
				{
					retValue[returnCount] = i;
					returnCount++;
				}
			}

			#endregion

			#region Sort

			if (calcCount > 0)
			{
				var useRaw = false;
				// References are resolved against allNames, so the dependency sort sees only the
				// controls that have parsed formulas, and names of other controls do not create
				// edges.
				var sortedReferencesByIndex = LayoutFormulae.GetFormulaReferencedNameIndexes(calcCount, expressionByIndex, calcCount, allNames, useRaw);
				var isIndirectByIndex = LayoutFormulae.GetFormulaIsIndirect(calcCount, expressionByIndex);

				var dependentIndexesInEvaluationOrder = LayoutFormulae.GetFormulaIndexesInEvaluationOrder(
					calcCount,
					sortedReferencesByIndex,
					isIndirectByIndex);

				// The sorter returns calculation slots; these are translated back to control
				// indexes through controlIndexByCalculationOrder.
				for (var c = 0; c < calcCount; c++)
				{
					retValue[returnCount] = controlIndexByCalculationOrder[dependentIndexesInEvaluationOrder[c]];
					returnCount++;
				}
			}
			for (var j = 0; j < noReferenceCount; j++)
			{
				retValue[returnCount] = noReferenceControlIndexes[j];
				returnCount++;
			}

			#endregion

			// retValue was sized to controls.Length and each control lands in exactly one group,
			// so no trimming is needed.
			return retValue;
		}

		/// <summary>
		/// Returns the indexes, in ascending order, of the controls that need evaluation at render
		/// time; controls with only constant properties are left out.
		/// </summary>
		public int[] GetDynamicExpressionControlIndexes(ReportControl[] controls)
		{
			var result = new int[controls.Length];
			var count = 0;

			for (var i = 0; i < controls.Length; i++)
			{
				if (ControlHasDynamicExpression(controls[i]))
				{
					result[count] = i;
					count++;
				}
			}

			Array.Resize(ref result, count);
			return result;
		}

		/// <summary>
		/// Lookups ignore case, so "Total" and "TOTAL" share one entry; controls with empty or null
		/// names are not added.
		/// </summary>
		public System.Collections.Generic.Dictionary<string,ReportControl>
		CreateNameToControlDictionary()
		{
			var controlsByName =
				new System.Collections.Generic.Dictionary<string, ReportControl>(
					System.StringComparer.OrdinalIgnoreCase);

			foreach (ReportControl control in
				ReportCanvasAdapter.GetAllControls(Controls))
			{
				if (!string.IsNullOrEmpty(control.Name))
				{
					ReportControl dictionaryValue;
					// On a duplicate name, the earlier control keeps the entry unless it is a
					// label with a literal-string expression and the new control is not; in every
					// other case the first control seen wins.
					if (controlsByName.TryGetValue(control.Name, out dictionaryValue))
					{
						// For a text control, with an empty expression, that'll never
						// fail to show data, let the control with a formula
						// or datasource get into the dictionary.
						if (
							(control.Type != ReportControlType.Label || control.Expression == null
								||
								control.Expression.Type != ReportExpressionType.LiteralString)
							&&
								(
									dictionaryValue.Type == ReportControlType.Label
									&& dictionaryValue.Expression != null
									&& dictionaryValue.Expression.Type == ReportExpressionType.LiteralString
								)
							)
						{
							controlsByName[control.Name] = control;
						}
					}
					else
					{
						controlsByName.Add(control.Name, control);
					}
				}
			}
			return controlsByName;
		}

		/// <summary>
		/// Any one property is enough: a visible text other than exactly "1" or "0", or any listed
		/// expression of Formula type, makes the control dynamic.
		/// </summary>
		private static bool
		ControlHasDynamicExpression(ReportControl control)
		{
			var visible = control.VisibleExpressionRaw;
			// Only the exact texts "1" and "0" count as constant; for example "true" or " 1"
			// returns true here.
			if (visible != "1" && visible != "0") return true;

			if (control.BackColorExpression != null
				&&
				control.BackColorExpression.Type == ReportExpressionType.Formula) return true;

			if (control.BackColorHoverExpression != null
				&&
				control.BackColorHoverExpression.Type == ReportExpressionType.Formula) return true;

			if (control.ForeColorExpression != null
				&&
				control.ForeColorExpression.Type == ReportExpressionType.Formula) return true;

			if (control.ForeColorHoverExpression != null
				&&
				control.ForeColorHoverExpression.Type == ReportExpressionType.Formula) return true;

			if (control.BorderColorExpression != null
				&&
				control.BorderColorExpression.Type == ReportExpressionType.Formula) return true;

			if (control.Tooltip != null
				 &&
				 control.Tooltip.Type == ReportExpressionType.Formula) return true;

			if (control.LocationYExpression != null
				&&
				control.LocationYExpression.Type == ReportExpressionType.Formula) return true;

			if (control.LocationXExpression != null
				&&
				control.LocationXExpression.Type == ReportExpressionType.Formula) return true;

			if (control.SizeXExpression != null
				&&
				control.SizeXExpression.Type == ReportExpressionType.Formula) return true;

			if (control.SizeYExpression != null
				&&
				control.SizeYExpression.Type == ReportExpressionType.Formula) return true;

			if (control.FontSizeExpression != null
				&&
				control.FontSizeExpression.Type == ReportExpressionType.Formula) return true;

			if (control.BorderWidthLeftExpression != null
				&&
				control.BorderWidthLeftExpression.Type == ReportExpressionType.Formula) return true;

			if (control.BorderWidthRightExpression != null
				&&
				control.BorderWidthRightExpression.Type == ReportExpressionType.Formula) return true;

			if (control.BorderWidthTopExpression != null
				&&
				control.BorderWidthTopExpression.Type == ReportExpressionType.Formula) return true;

			if (control.BorderWidthBottomExpression != null
				&&
				control.BorderWidthBottomExpression.Type == ReportExpressionType.Formula) return true;

			if (control.LinkedControlExpression != null
				&&
				control.LinkedControlExpression.Type == ReportExpressionType.Formula) return true;


			return false;
		}

		/// <summary>
		/// Attributes are all written before any child element, as XmlWriter requires, and each is
		/// omitted when it equals the parser's default.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{

			var cc = CultureInfo.InvariantCulture;

			writer.WriteStartElement(ElementName);
			writer.WriteAttributeString(_attributeType, Type_ToString(Type));
			writer.WriteAttributeString(_attributeName, Name);
			// Zero sizes are omitted and read back as 0; negative sizes are also omitted, so they
			// never reach the parser's non-negative check.
			if (SizeY > 0)
			{
				writer.WriteAttributeString(_attributeSizeY, SizeY.ToString(cc));
			}

			if (SizeX > 0)
			{
				writer.WriteAttributeString(_attributeSizeX, SizeX.ToString(cc));
			}

			// Compares the raw text, so an equivalent expression spelled differently from "1" is
			// still written.
			if (_visibleExpressionRaw != "1")
			{
				writer.WriteAttributeString(_attributeVisible, _visibleExpressionRaw);
			}

			if (this.LinkMode != (ReportItemLinkMode)(-1))
			{
				writer.WriteAttributeString(_attributeReportItemLinkMode, ReportControl.ReportItemLinkMode_ToString(this.LinkMode));
			}

			if (this.ReportLayoutLinkShowMode != AssessmentDefaultShowMode.Athletes)
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkShowMode, ReportControl.ReportItemShowMode_ToString(ReportLayoutLinkShowMode));
			}

			if (this.AssessmentLayoutLinkDateStyle != ReportDateStyle.DaysBeforeDateNow)
			{
				writer.WriteAttributeString(_attributeAssessmentLayoutLinkDateStyle, ReportControl.ReportDateStyle_ToString(
						this.AssessmentLayoutLinkDateStyle,
						this.AssessmentLayoutLinkDateKey));
			}

			if (this.ReportLayoutLinkDateStartStyle != ReportDateStyle.Literal)
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkDateStartStyle, ReportControl.ReportDateStyle_ToString(this.ReportLayoutLinkDateStartStyle,
						this.ReportLayoutLinkDateStartKey));
			}

			if (this.ReportLayoutLinkDateEndStyle != ReportDateStyle.Literal)
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkDateEndStyle, ReportControl.ReportDateStyle_ToString(this.ReportLayoutLinkDateEndStyle,
						this.ReportLayoutLinkDateEndKey));
			}

			if (!string.IsNullOrEmpty(ReportLayoutLinkDateStartValue))
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkDateStartValue,
					ReportLayoutLinkDateStartValue);
			}

			if (!string.IsNullOrEmpty(ReportLayoutLinkDateEndValue))
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkDateEndValue,
					ReportLayoutLinkDateEndValue);
			}

			if (this.ReportLayoutLinkId != FP.UnknownId)
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkId, this.ReportLayoutLinkId.ToString(cc));
			}

			if (this.ConversationLayoutId != FP.UnknownId)
			{
				writer.WriteAttributeString(_attributeConversationLayoutId, this.ConversationLayoutId.ToString(cc));
			}

			// Both FP.UnknownId and 0 are left unwritten, so a stored 0 reads back as
			// FP.UnknownId.
			if (this.AssessmentLayoutLinkId != FP.UnknownId && this.AssessmentLayoutLinkId != 0)
			{
				writer.WriteAttributeString(_attributeAssessmentLayoutLinkId, this.AssessmentLayoutLinkId.ToString(cc));
			}

			if (this.ReportLayoutLinkDateEndOffset != 0)
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkDateEndOffset, this.ReportLayoutLinkDateEndOffset.ToString(cc));
			}

			if (this.ReportLayoutLinkCurrentGroupMembersOnly != CurrentGroupMembersOnly.Inherit)
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkCurrentGroupMembersOnly, ReportControl.CurrentGroupMembersOnly_ToString(ReportLayoutLinkCurrentGroupMembersOnly));
			}

			if (this.ReportLayoutLinkIncludeSubGroupMembers != CurrentGroupMembersOnly.Inherit)
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkIncludeSubGroupMembers, ReportControl.CurrentGroupMembersOnly_ToString(ReportLayoutLinkIncludeSubGroupMembers));
			}

			if (this.ReportLayoutLinkIncludeSubGroups != CurrentGroupMembersOnly.Inherit)
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkIncludeSubGroups, ReportControl.CurrentGroupMembersOnly_ToString(ReportLayoutLinkIncludeSubGroups));
			}

			// The ascending flag is written only with a non-empty sort name and only when true;
			// false is the parser default, so it round-trips without the attribute.
			if (!string.IsNullOrEmpty(this.ReportLayoutLinkSortByControlName))
			{
				writer.WriteAttributeString(_attributeReportLayoutLinkSortByControlName, this.ReportLayoutLinkSortByControlName);
				if (this.ReportLayoutLinkSortByControlNameAscending == true)
				{
					writer.WriteAttributeString(_attributeReportLayoutLinkSortByControlNameAscending, ReportUtils.BooleanToAttributeString(this.ReportLayoutLinkSortByControlNameAscending));
				}
			}

			if (this.BackgroundImageId != FP.UnknownId)
			{
				writer.WriteAttributeString(_attributeBackgroundImageId, this.BackgroundImageId.ToString(cc));
			}

			// Written as a child element; the deprecated linkedControl attribute is never
			// produced, and an empty literal is dropped so it reads back as null.
			if (this.LinkedControlExpression != null)
			{
				// Skip if value is the literal "".
				if (this.LinkedControlExpression.Type != ReportExpressionType.LiteralString
					||
					!string.IsNullOrEmpty(LinkedControlExpression.LiteralStringValue))
				{
					this.LinkedControlExpression.WriteXml(writer, _childLinkedControlExpression);
				}
			}

			foreach (var linkCondition in FormulaConditionByBreakdownType)
			{
				if (linkCondition != null)
					linkCondition.WriteXml(writer);
			}

			foreach (var environmentVariable in EnvironmentData)
			{
				if (environmentVariable != null)
					environmentVariable.WriteXml(writer);
			}

			// An expression takes precedence over the fixed colour; when there is none, the colour
			// is written only if its alpha byte is non-zero, so a colour such as 0x80FF0000 is
			// written and the default 0x00FFFFFF is not.
			if (this.BackColorExpression == null)
			{
				if ((this.BackColorArgb & unchecked((int)0XFF000000)) != 0)
				{
					ReportColorXml.WriteXml(_childBackColor, BackColorArgb, writer);
				}
			}
			else
			{
				BackColorExpression.WriteXml(writer, _childBackColorExpression);
			}

			if (this.BackColorHoverExpression == null)
			{
				if ((this.BackColorHoverArgb & unchecked((int)0XFF000000)) != 0)
				{
					ReportColorXml.WriteXml(_childBackColorHover, this.BackColorHoverArgb, writer);
				}
			}
			else
			{
				this.BackColorHoverExpression.WriteXml(writer, _childBackColorHoverExpression);
			}

			if (this.SizeXExpression != null)
			{
				this.SizeXExpression.WriteXml(writer, _childSizeXExpression);
			}
			if (this.SizeYExpression != null)
			{
				this.SizeYExpression.WriteXml(writer, _childSizeYExpression);
			}

			// Controls is null only if a caller assigns null directly; both constructors leave it
			// as an array.
			if (Controls != null)
			{
				for (var i = 0; i < Controls.Length; i++)
				{
					Controls[i].WriteXml(writer);
				}
			}

			// Closes the canvas element, which CreateFromXml's final Read consumes when the output
			// is read back.
			writer.WriteEndElement();
		}

		#endregion

	}
}

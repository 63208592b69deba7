/*
 * Turns report-definition controls into rendering controls in three passes that share one
 * ReportControlLoadState. Load picks a renderer control by the control's type and applies fixed
 * layout, font, colors, borders, corners and padding. Bind fills in the content for each type:
 * label text, image URL, gauge, grid, chart and SVG definitions, and link parameters. Bind also
 * stores benchmark colors on the load state. BindDynamicExpressions then evaluates formula
 * expressions for visibility, colors, borders, tooltip, font size, position and size. It reads the
 * cached benchmark colors and keeps the edit-mode link parameters, so it must run after Bind, and
 * Bind must run after Load. Load leaves alone any property that has an expression, because the
 * dynamic pass sets it later; Unload only hides the control.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DalneTor.Core;
using FenlaNor.AMS.Core;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using FenlaNor.AMS.Layouts;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.ReportEngine.Rendering;

namespace FenlaNor.AMS.ReportEngine
{
	/// <summary>
	/// All members are static and keep no state between calls. Everything one control needs across
	/// the passes travels in the ReportControlLoadState that Load returns.
	/// </summary>
	public static class ReportControlAdapter
	{
		/// <summary>
		/// Fallback date bounds for a chart axis. ClientSideCharts_Axis_AppendMinMax uses them when
		/// only one of the axis minimum and maximum resolves to a date.
		/// </summary>
		private static readonly DateTime _axisDefaultMinValueDateTime = new DateTime(1950, 1, 1);
		private static readonly DateTime _axisDefaultMaxValueDateTime = new DateTime(2050, 1, 1);
		/// <summary>
		/// Fallback numeric bounds for a chart axis. They are used when only one of the minimum and
		/// maximum resolves to a double, so a lone maximum of 40 gives the range 0 to 40.
		/// </summary>
		private const double _axisDefaultMinValueDouble = 0.0;
		private const double _axisDefaultMaxValueDouble = 100.0;

		internal enum ClientSideChartType
		{
			dxChart = 1,
			dxPieChart = 2,
			dxPolarChart = 3,
			Unknown = 28
		}

		/// <summary>
		/// Only the top 8 bits are set, so argb &amp; Black keeps just the alpha channel. A nonzero
		/// result means the color is not fully transparent. ResolveColor also returns this value as
		/// its opaque-black default.
		/// </summary>
		public const int Black = ~0xFFFFFF; // 0xFF000000

		/// <summary>
		/// Builds the rendering control and applies every property that does not depend on an
		/// expression. The returned load state carries the control and its design-time bounds to
		/// Bind and BindDynamicExpressions. The VideoPlayer type gets a control and bounds but no
		/// size, position or styling.
		/// </summary>
		public static ReportControlLoadState Load(ReportControl control, ReportCanvasLoadState parentLoadState, bool includeHyperlinks)
		{
			Rectangle bounds = new Rectangle(control.LocationX, control.LocationY, control.SizeX, control.SizeY);
			Control controlObj = CreateControlByType(control, includeHyperlinks);

			// VideoPlayer has no case in CreateControlByType, so it falls through to a Label. This
			// whole styling block is skipped for it.
			if (control.Type != ReportControlType.VideoPlayer)
			{
				controlObj.SetWidth(bounds.Width);
				controlObj.SetHeight(bounds.Height);

				// When a position expression exists, the position is left unset here and
				// BindDynamicExpressions writes it into the control's Bounds.
				if (control.LocationXExpression == null)
				{
					controlObj.SetLeft(bounds.Left);
				}

				if (control.LocationYExpression == null)
				{
					controlObj.SetTop(bounds.Top);
				}

				// Only a Label has font, scrolling, growth and ellipsis settings. The other
				// renderer types keep their own defaults.
				var label = controlObj as FenlaNor.AMS.ReportEngine.Rendering.Label;
				if (label != null)
				{
					label.Font.Name = control.Font.Name;

                    // if a font expression exists then don't set the font here as we will over-write it anyway later on.
                    if (control.FontSizeExpression == null)
                    {
                        label.Font.Size = control.Font.Size;
                    }

					label.Font.Bold = control.Font.Bold;
					label.Font.Italic = control.Font.Italic;
					label.CanScroll = control.CanScroll;
					label.CanGrow = control.CanGrow;
					label.IsTextOverFlowEllipsis = control.IsTextOverFlowEllipsis;
				}

                // we don't want to set the control's color here if we have an expression because we will over-write it anyway later.
                // note: this comment applies to all four colors
                if (control.BackColorExpression == null && control.BenchmarkSetId == FP.UnknownId && (control.BackColorArgb & Black) != 0)
				{
					controlObj.BackColor = control.BackColorArgb;
				}

				if (control.BackColorHoverExpression == null && control.BenchmarkSetId == FP.UnknownId && (control.BackColorHoverArgb & Black) != 0)
				{
					controlObj.BackColorHover = control.BackColorHoverArgb;
				}

				if (control.ForeColorExpression == null && control.BenchmarkSetId == FP.UnknownId && (control.ForeColorArgb & Black) != 0)
				{
					// Text colors exist only on a Label, so other control types ignore the fore
					// color.
					if ((controlObj as FenlaNor.AMS.ReportEngine.Rendering.Label) != null)
					{
						(controlObj as FenlaNor.AMS.ReportEngine.Rendering.Label).TextColor = control.ForeColorArgb;
					}
				}

				if (control.ForeColorHoverExpression == null && control.BenchmarkSetId == FP.UnknownId && (control.ForeColorHoverArgb & Black) != 0)
				{
					if ((controlObj as FenlaNor.AMS.ReportEngine.Rendering.Label) != null)
					{
						(controlObj as FenlaNor.AMS.ReportEngine.Rendering.Label).TextColorHover = control.ForeColorHoverArgb;
					}
				}

				// Border thickness, style and color are set together, and only when none of the
				// five border expressions exists. If any one of them exists,
				// BindDynamicExpressions sets all three from resolved or fixed values.
				if (control.BorderColorExpression == null && control.BorderWidthLeftExpression == null && control.BorderWidthTopExpression == null && control.BorderWidthRightExpression == null && control.BorderWidthBottomExpression == null)
				{
					controlObj.BorderThickness = new Thickness(control.BorderWidthLeft, control.BorderWidthTop, control.BorderWidthRight, control.BorderWidthBottom);
					controlObj.BorderStyle = BorderStyle.Solid;
					controlObj.BorderColor = control.BorderColorArgb;
				}

				// A single uniform radius is used only when all four corners are equal and
				// positive. Otherwise each positive corner is set on its own. For example, 4,4,4,4
				// gives CornerRadius(4), while 4,0,4,0 sets only the top-left and bottom-left
				// corners.
				if (control.CornerRadiusTopLeft > 0 && control.CornerRadiusTopLeft == control.CornerRadiusTopRight && control.CornerRadiusTopRight == control.CornerRadiusBottomLeft && control.CornerRadiusBottomLeft == control.CornerRadiusBottomRight)
				{
					controlObj.CornerRadius = new CornerRadius(control.CornerRadiusTopLeft);
				}
				else
				{
					if (control.CornerRadiusTopLeft > 0)
					{
						controlObj.SetCornerRadiusTopLeft(control.CornerRadiusTopLeft);
					}

					if (control.CornerRadiusTopRight > 0)
					{
						controlObj.SetCornerRadiusTopRight(control.CornerRadiusTopRight);
					}

					if (control.CornerRadiusBottomLeft > 0)
					{
						controlObj.SetCornerRadiusBottomLeft(control.CornerRadiusBottomLeft);
					}

					if (control.CornerRadiusBottomRight > 0)
					{
						controlObj.SetCornerRadiusBottomRight(control.CornerRadiusBottomRight);
					}
				}

				// Padding and z-order are applied for every type except VideoPlayer, even when the
				// values are zero.
				controlObj.SetPaddingBottom(control.PaddingBottom);
				controlObj.SetPaddingRight(control.PaddingRight);
				controlObj.SetPaddingTop(control.PaddingTop);
				controlObj.SetPaddingLeft(control.PaddingLeft);
				controlObj.ZIndex = control.ZIndex;

				// This is the fixed visibility. BindDynamicExpressions replaces it only when the
				// visible expression is not the constant "0" or "1".
				controlObj.Visible = control.VisibleExpressionConstant;
			}

			return new ReportControlLoadState(controlObj, bounds);
		}

		/// <summary>
		/// Maps a report control type to a new rendering control. The label, web link and resource
		/// link types share a Label that takes the control's horizontal alignment.
		/// CampRegistrationCode and any unlisted type get a plain Label. A Panel is absolutely
		/// positioned.
		/// </summary>
		private static Control CreateControlByType(ReportControl control, bool includeHyperlinks)
		{
			switch (control.Type)
			{
				case ReportControlType.Label:
				case ReportControlType.WebLink:
				case ReportControlType.ResourceHyperLink:
					return new FenlaNor.AMS.ReportEngine.Rendering.Label()
					{
						HorizontalTextAlignment = control.AlignX
					};

				case ReportControlType.SVG:
					return new FenlaNor.AMS.ReportEngine.Rendering.SVG();

				case ReportControlType.Image:
					return new FenlaNor.AMS.ReportEngine.Rendering.Image();

				case ReportControlType.Chart:
					return new FenlaNor.AMS.ReportEngine.Rendering.Chart();

				case ReportControlType.DataGrid:
					return new FenlaNor.AMS.ReportEngine.Rendering.DataGrid();

				case ReportControlType.Panel:
					return new FenlaNor.AMS.ReportEngine.Rendering.Panel()
					{
						Position = Rendering.Position.Absolute
					};

				case ReportControlType.Gauge:
					return new FenlaNor.AMS.ReportEngine.Rendering.Gauge();

				case ReportControlType.CampRegistrationCode:
					return new FenlaNor.AMS.ReportEngine.Rendering.Label();

				default:
					return new FenlaNor.AMS.ReportEngine.Rendering.Label();
			}
		}

		/// <summary>
		/// Works out the link parameters for a control or a link target. In LinkedControl mode, the
		/// linked-control expression is resolved to a control name. When that name is found among
		/// the canvas controls, the found control's link properties and expression are used
		/// instead. The result is resolved against today's local date, and the method returns null
		/// only when there are no link properties.
		/// </summary>
		public static ReportLinkParams GetLinkParams(ReportDefinition definition, ReportCanvas parentCanvas, ReportLinkProperties linkProperties, ReportExpression expression, string name, IReportResolver resolver, ReportExpressionNameTable nameTable, Dictionary<string, ReportControl> allCanvasControlsDictionary, UserContextRoleMember userContextForHyperlinksOnly, int timeZoneOffsetMinutes, IExpressionFunctions expressionFunctions)
		{
			if (linkProperties.LinkMode == ReportItemLinkMode.LinkedControl
			&& linkProperties.LinkedControlExpression != null
			)
			{
				// The linked-control expression is evaluated as a formula to get the name of the
				// target control.
				string s = ReportControl_SharedHelper.ResolveString(ReportExpression.CreateFormula(linkProperties.LinkedControlExpression), resolver, nameTable, expressionFunctions);

				ReportControl linkedControl;
				// An empty result or a name that is not on the canvas keeps the caller's own link
				// properties and expression.
				if (!string.IsNullOrEmpty(s) && allCanvasControlsDictionary.TryGetValue(s, out linkedControl))
				{
					linkProperties = ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentCanvas, linkedControl);
					expression = linkedControl.Expression;
					name = linkedControl.Name;
				}
			}

			if (linkProperties != null)
			{
				// The base date is the current UTC time converted with the caller's offset in
				// minutes, then cut to midnight by .Date.
				ReportLinkParams resolvedReportLinkParams = ReportControl_Shared.GetResolvedItemLinkParams(
					linkProperties,
					resolver,
					ReportControl_SharedHelper.ConvertUtcToLocal(DateTime.UtcNow, timeZoneOffsetMinutes).Date,
					expression,
					definition
				);

				return resolvedReportLinkParams;
			}

			return null;
		}

		/// <summary>
		/// Writes the resolved link onto a rendering control. LinkParams gets the external form, or
		/// null when no link resolves. NavigateUrl always comes from the URL resolver, even when
		/// the link parameters are null.
		/// </summary>
		public static void BindLinkParams(ReportDefinition definition, ReportCanvas parentCanvas, ReportLinkProperties linkProperties, ReportExpression expression, string name, IReportResolver resolver, ReportExpressionNameTable nameTable, Dictionary<string, ReportControl> allCanvasControlsDictionary, UserContextRoleMember userContextForHyperlinksOnly, FenlaNor.AMS.ReportEngine.Rendering.Control hyperlink, IUrlResolver urlResolver, int timeZoneOffsetMinutes, IExpressionFunctions expressionFunctions)
		{
			ReportLinkParams linkParams = GetLinkParams(definition, parentCanvas, linkProperties, expression, name, resolver, nameTable, allCanvasControlsDictionary, userContextForHyperlinksOnly, timeZoneOffsetMinutes, expressionFunctions);
			
			hyperlink.LinkParams = linkParams == null
				? null
				: linkParams.ToReportLinkParamsExternal();

			hyperlink.NavigateUrl = urlResolver.GetNavigateUrl(name, linkParams);
		}

		/// <summary>
		/// A null or empty tooltip text does nothing, so any tooltip set earlier stays. Popup is
		/// true only for the Popup display mode.
		/// </summary>
		public static void SetTooltipText(ReportControl control, ReportControlLoadState loadState, string tooltipText)
		{
			if (!string.IsNullOrEmpty(tooltipText))
			{
				loadState.Control.ToolTip = new FenlaNor.AMS.ReportEngine.Rendering.Tooltip()
				{
					Text = tooltipText,
					Placement = control.TooltipPlacement,
					Popup = control.DisplayMode == (FenlaNor.AMS.Metadata.DisplayMode.Popup)
				};
			}
		}

		/// <summary>
		/// Binds the data-dependent content for each control type onto the control created by Load.
		/// The benchmark color locals start as null and are only filled in by the Label benchmark
		/// branch. They are written to the load state at the end, where BindDynamicExpressions
		/// reads them as the base for color formulas.
		/// </summary>
		public static void Bind(ReportDefinition definition, ReportCanvas parentCanvas, ReportControl control, ReportControlLoadState loadState, IReportResolver resolver, ReportExpressionNameTable nameTable, UserContextRoleMember roleMember, UserContextRoleMember userContextForHyperlinksOnly, IReportChildCanvasDataSource childCanvasDataSource, IUrlResolver urlResolver, IExpressionFunctions externalFunctions, int timeZoneOffsetMinutes, Dictionary<string, int[]> paletteDictionary, Dictionary<string, ReportControl> allCanvasControlsDictionary)
		{
			// Hyperlinks are bound only when the hyperlink user context is the same role
			// membership as the viewing role member. The control must also have a link mode or be
			// a web or resource link.
			bool includeHyperlink = (userContextForHyperlinksOnly.RoleMembershipId == roleMember.RoleMembershipId && (control.LinkMode != ReportItemLinkMode.None || control.Type == ReportControlType.WebLink || control.Type == ReportControlType.ResourceHyperLink));

			// Benchmark colors
			int? benchmarkBackColor = default(int?);
			int? benchmarkForeColor = default(int?);
			int? benchmarkBackColorHover = default(int?);
			int? benchmarkForeColorHover = default(int?);

			switch (control.Type)
			{
				case ReportControlType.Label:
					object resolvedLabelValue;
					ReportBenchmarkInfo benchmarkInfo;
					string labelText;
					// Resolves the label's main expression into a value and any benchmark
					// information. The benchmark information is used by the color block further
					// down.
					ReportResolverValueType reportValueType = control.ResolveValue(resolver, externalFunctions, nameTable, out resolvedLabelValue, out benchmarkInfo);
					// For rating link modes the label shows LinkValue only when the result is an
					// Int32 other than 28. Every other result shows ErrorText.
					if (control.LinkMode == ReportItemLinkMode.AssessmentRating ||
						control.LinkMode == ReportItemLinkMode.ReportRating ||
						control.LinkMode == ReportItemLinkMode.CategoricalRating)
					{
						if (reportValueType == ReportResolverValueType.Int32 && (int)resolvedLabelValue != 28)
						{
							labelText = control.LinkValue;
						}
						else
						{
							labelText = control.ErrorText;
						}
					}
					else
					{
						// A BenchmarkNumber result is not formatted and shows the error text
						// instead.
						if (reportValueType == ReportResolverValueType.BenchmarkNumber)
						{
							labelText = control.ErrorText;
						}
						else
						{
							string formatString = control.FormatString;
							string format;
							// A format string without '{' is treated as a bare specifier. For
							// example, "N2" becomes "{0:N2}", so 3.14159 prints as 3.14 under a
							// culture whose decimal separator is a period. An empty format becomes
							// "{0:}", which prints the value's default text. A string that already
							// contains '{', such as "Score: {0}", is used unchanged.
							if (string.IsNullOrEmpty(formatString) || formatString.IndexOf('{') < 0)
							{
								format = "{0:" + formatString + "}";
							}
							else
							{
								format = formatString;
							}
							labelText = String.Format(System.Globalization.CultureInfo.CurrentCulture, format, resolvedLabelValue);
						}
					}

					// Tooltip
					ReportExpression expression = control.Tooltip;
					// Only literal tooltips are handled in Bind. A formula tooltip is resolved in
					// BindDynamicExpressions.
					if (expression != null && expression.Type == ReportExpressionType.LiteralString)
					{
						object tempTooltipColor;
						ReportBenchmarkInfo tempTooltipInfo;
						ReportExpressionDB.ResolveValue(control.Tooltip, resolver, externalFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tempTooltipColor, FP.UnknownId, out tempTooltipInfo);
						string tooltip = expression.LiteralStringValue;
						if (!string.IsNullOrEmpty(tooltip))
						{
							SetTooltipText(control, loadState, tooltip);
						}
					}

					// If there is an expression for the height property then resolve it.
					ReportExpression heightExp = control.SizeYExpression;
					if (heightExp != null && heightExp.Type == ReportExpressionType.LiteralDouble)
					{
						object tempHeightValue;
						ReportBenchmarkInfo tempHeightInfo;
						ReportExpressionDB.ResolveValue(control.SizeYExpression, resolver, externalFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tempHeightValue, FP.UnknownId, out tempHeightInfo);
						double labelHeight = heightExp.LiteralDoubleValue;
					}

					// Bind
					FenlaNor.AMS.ReportEngine.Rendering.Label label = (FenlaNor.AMS.ReportEngine.Rendering.Label)loadState.Control;
					// Both branches set the same text and text type. The hyperlink branch also
					// binds links, except in LinkedControl mode. For the Label type,
					// BindDynamicExpressions rebinds links in every mode, and GetLinkParams
					// follows the linked control there.
					if (!includeHyperlink)
					{
						label.Text = labelText;
                        label.TextType = control.IsHtml ? TextType.Html : TextType.Text;
					}
					else
					{
						label.Text = labelText;
                        label.TextType = control.IsHtml ? TextType.Html : TextType.Text;
                            
                        if (control.LinkMode != ReportItemLinkMode.LinkedControl)
						{
							BindLinkParams(definition, parentCanvas, ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentCanvas, control), control.Expression, control.Name, resolver, nameTable, allCanvasControlsDictionary, userContextForHyperlinksOnly, label, urlResolver, timeZoneOffsetMinutes, externalFunctions);
						}
					}

					// Edit-mode links use the assessment layout settings and the expression's data
					// source, which stays null when there is no expression. LinkParams is set only
					// when the result has a link, and BindDynamicExpressions later puts it back
					// after its own rebind.
					if (control.EditMode != ReportItemEditMode.None)
					{
						ReportDataSource dataSource = null;
						if(control.Expression != null)
						{
							dataSource = control.Expression.DataSource;
						}

						ReportLinkParams linkParams = ReportControl_Shared.GetResolvedItemEditModeLinkParams(
							control.EditMode,
							new ReportControl_Shared.ReportLinkContext()
							{
								AssessmentLayoutLinkDateKey = control.AssessmentLayoutLinkDateKey,
								AssessmentLayoutLinkDateStyle = control.AssessmentLayoutLinkDateStyle,
								AssessmentLayoutLinkId = control.AssessmentLayoutLinkId,
								ReportLayoutLinkDateEndOffset = control.ReportLayoutLinkDateEndOffset,
							},
							resolver,
							dataSource,
							control.Expression,
							ReportControl_SharedHelper.ConvertUtcToLocal(DateTime.UtcNow, timeZoneOffsetMinutes).Date
						);
						if(linkParams != null
						&& linkParams.HasLink
						)
						{
							label.LinkParams = linkParams.ToReportLinkParamsExternal();
						}
					}

					// Benchmark colors apply only when benchmark information came back and
					// ShouldApplyBenchmarkInfoColors agrees. Each skip flag records a color that
					// was already set from the benchmark, so the fallback below leaves it alone.
					if (benchmarkInfo != null && ReportControl_Shared.ShouldApplyBenchmarkInfoColors(control, benchmarkInfo))
					{
						bool skipBackgroundColor = false;
						bool skipForegroundColor = false;
						bool skipBackgroundColorHover = false;
						bool skipForegroundColorHover = false;

						// Benchmark colors are taken, and cached for the dynamic pass, only when
						// the benchmark gives both a background and a foreground color. A
						// benchmark with only one of them falls straight through to the control's
						// own colors.
						if(benchmarkInfo.BackgroundColorArgb.HasValue && benchmarkInfo.ForegroundColorArgb.HasValue)
						{
							benchmarkBackColor = benchmarkInfo.BackgroundColorArgb;
							benchmarkForeColor = benchmarkInfo.ForegroundColorArgb;
							benchmarkBackColorHover = benchmarkInfo.BackgroundColorHoverArgb;
							benchmarkForeColorHover = benchmarkInfo.ForegroundColorHoverArgb;
							// A color that has its own expression is left for
							// BindDynamicExpressions, which combines the expression with the
							// cached benchmark color.
							if (control.BackColorExpression == null)
							{
								int? newBackgroundColor = ReportControl_SharedHelper.BindColor(benchmarkInfo.BackgroundColorArgb, control.BackColorArgb, null, nameTable);
								if (newBackgroundColor != null && newBackgroundColor.HasValue)
								{
									loadState.Control.BackColor = newBackgroundColor.Value;
									skipBackgroundColor = true;
								}
							}
							if (control.ForeColorExpression == null)
							{
								int? newForeColor = ReportControl_SharedHelper.BindColor(benchmarkInfo.ForegroundColorArgb, control.ForeColorArgb, null, nameTable);
								if (newForeColor != null && newForeColor.HasValue)
								{
									FenlaNor.AMS.ReportEngine.Rendering.Label textCtl = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
									if (textCtl != null)
									{
										textCtl.TextColor = newForeColor.Value;
									}
									skipForegroundColor = true;
								}
							}
							if (control.BackColorHoverExpression == null)
							{
								if (benchmarkInfo.BackgroundColorHoverArgb.HasValue)
								{
									int? newBackgroundColorHover = ReportControl_SharedHelper.BindColor(benchmarkInfo.BackgroundColorHoverArgb, control.BackColorHoverArgb, null, nameTable);
									// Hover colors must also have a nonzero alpha. For example, a
									// result of 0x00FF0000 is skipped, so the control's own hover
									// color is used by the fallback below.
									if (newBackgroundColorHover != null && newBackgroundColorHover.HasValue && GetAlpha(newBackgroundColorHover.Value) > 0)
									{
										loadState.Control.BackColorHover = newBackgroundColorHover.Value;
										skipBackgroundColorHover = true;
									}
								}
							}
							if (control.ForeColorHoverExpression == null)
							{
								if (benchmarkInfo.ForegroundColorHoverArgb.HasValue)
								{
									int? newForeColorHover = ReportControl_SharedHelper.BindColor(benchmarkInfo.ForegroundColorHoverArgb, control.ForeColorHoverArgb, null, nameTable);
									if (newForeColorHover != null && newForeColorHover.HasValue && GetAlpha(newForeColorHover.Value) > 0)
									{
										FenlaNor.AMS.ReportEngine.Rendering.Label textCtl = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
										if (textCtl != null)
										{
											textCtl.TextColorHover = newForeColorHover.Value;
										}
										skipForegroundColorHover = true;
									}
								}
							}
						}
						// If any of the color skip flags are not set, default to using the control's native colors.
						if (!skipBackgroundColor && control.BackColorExpression == null && (control.BackColorArgb & Black) != 0)
						{
							loadState.Control.BackColor = control.BackColorArgb;
						}

						if (!skipForegroundColor && control.ForeColorExpression == null && (control.ForeColorArgb & Black) != 0)
						{
							FenlaNor.AMS.ReportEngine.Rendering.Label textCtl = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
							if (textCtl != null)
							{
								textCtl.TextColor = control.ForeColorArgb;
							}
						}

						if (!skipBackgroundColorHover && control.BackColorHoverExpression == null && (control.BackColorHoverArgb & Black) != 0)
						{
							loadState.Control.BackColorHover = control.BackColorHoverArgb;
						}

						if (!skipForegroundColorHover && control.ForeColorHoverExpression == null && (control.ForeColorHoverArgb & Black) != 0)
						{
							FenlaNor.AMS.ReportEngine.Rendering.Label textCtl = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
							if (textCtl != null)
							{
								textCtl.TextColorHover = control.ForeColorHoverArgb;
							}
						}
					}
					break;

				// For an image, the resolved value is a stored file id. An assessment id is added
				// when the binding points into an assessment.
				case ReportControlType.Image:
				{
					FenlaNor.AMS.ReportEngine.Rendering.Image img = (FenlaNor.AMS.ReportEngine.Rendering.Image)loadState.Control;

					// Tooltip
					ReportExpression expImgTooltip = control.Tooltip;
					// Literal tooltips are handled the same way as for a label.
					if (expImgTooltip != null && expImgTooltip.Type == ReportExpressionType.LiteralString)
					{
						object tempTooltipColor;
						ReportBenchmarkInfo tempTooltipInfo;
						ReportExpressionDB.ResolveValue(control.Tooltip, resolver, externalFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tempTooltipColor, FP.UnknownId, out tempTooltipInfo);
						string tooltip = expImgTooltip.LiteralStringValue;
						if (!String.IsNullOrEmpty(tooltip))
						{
							SetTooltipText(control, loadState, tooltip);
						}
					}

					int assessmentId = FP.UnknownId;

                    object resolvedValue;
                    ReportBenchmarkInfo imageBenchmarkInfo;
					ReportResolverValueType valueType = control.ResolveValue(resolver, externalFunctions, nameTable, out resolvedValue, out imageBenchmarkInfo);

					int storedFileId = FP.UnknownId;
					
					// Only an Int32 result counts as a stored file id; any other result leaves
					// FP.UnknownId.
					if (valueType == ReportResolverValueType.Int32)
					{
						storedFileId = (int)resolvedValue;

						object indirectAssessmentId;
                        ReportBenchmarkInfo assessmentBenchmarkInfo;
						// When the bound field starts with "Assessment.", the assessment id is
						// resolved from the same data source through "Assessment.Assessment". It
						// is used only when that returns an Int32.
						if (control.Expression.Type == ReportExpressionType.Binding
						    && control.Expression.BindingDisplayField.StartsWith("Assessment.")
						    && ReportUtilsDB.ResolveValue("Assessment.Assessment", null, resolver, control.Expression.DataSource, out indirectAssessmentId, FP.UnknownId, out assessmentBenchmarkInfo) == ReportResolverValueType.Int32)
						{
							assessmentId = (int)indirectAssessmentId;
						}
					}

					bool isPortrait = false;
					// A portrait image is assumed when there is no stored file and the bound field
					// contains ".Portrait" in any case. For example, "Person.portrait" matches.
					if (storedFileId == FP.UnknownId && control.Expression.Type == ReportExpressionType.Binding && control.Expression.BindingDisplayField != null && control.Expression.BindingDisplayField.IndexOf(".Portrait", StringComparison.OrdinalIgnoreCase) >= 0)
					{
						isPortrait = true;
					}

					// The image is requested at the inner size with borders removed. For example,
					// SizeX 120 with left and right borders of 2 gives a width of 116.
					int imageWidth = control.SizeX - control.BorderWidthLeft - control.BorderWidthRight;
					int imageHeight = control.SizeY - control.BorderWidthBottom - control.BorderWidthTop;
					string imageSrc = ReportControl_SharedHelper.GetImageUrl(urlResolver, storedFileId, isPortrait, imageWidth, imageHeight, assessmentId);
					// A null URL from the resolver becomes an empty string.
					if (string.IsNullOrEmpty(imageSrc))
					{
						img.ImageUrl = "";
					}
					else
					{
						img.ImageUrl = imageSrc;
					}

					img.StoredFileId = storedFileId;
					img.Aspect = control.Aspect;

					// In LinkedControl mode no link is bound for an image, here or later.
					if (includeHyperlink && control.LinkMode != ReportItemLinkMode.LinkedControl)
					{
						BindLinkParams(definition, parentCanvas, ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentCanvas, control), control.Expression, control.Name, resolver, nameTable, allCanvasControlsDictionary, userContextForHyperlinksOnly, img, urlResolver, timeZoneOffsetMinutes, externalFunctions);
					}
					break;
				}

				// Without a hyperlink the control shows empty text. With one, LinkValue is parsed
				// as a stored file id for the download URL, and a non-numeric LinkValue leaves
				// NavigateUrl unset. The text is always the expression's literal string.
				case ReportControlType.ResourceHyperLink:
				{
					string linkText = string.Empty;
					FenlaNor.AMS.ReportEngine.Rendering.Label label1 = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
					if (!includeHyperlink)
					{
						((FenlaNor.AMS.ReportEngine.Rendering.Label)loadState.Control).Text = linkText;
					}
					else
					{
						object resolveValue;
                        ReportBenchmarkInfo resolveBenchmarkInfo;
                        control.ResolveValue(resolver, externalFunctions, nameTable, out resolveValue, out resolveBenchmarkInfo);
						int storedFileId1 = FP.UnknownId;
						if (int.TryParse(control.LinkValue, out storedFileId1))
						{
							label1.NavigateUrl = urlResolver.GetDownloadUrl(storedFileId1);
						}
						label1.Text = control.Expression.LiteralStringValue;
					}

					// Tooltip
					ReportExpression expResourceHyperlinkTooltip = control.Tooltip;
					// Tooltips are handled the same way as for a label.
					if (expResourceHyperlinkTooltip != null && expResourceHyperlinkTooltip.Type == ReportExpressionType.LiteralString)
					{
						object tempTooltipColor;
						ReportBenchmarkInfo tempTooltipInfo;
						ReportExpressionDB.ResolveValue(control.Tooltip, resolver, externalFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tempTooltipColor, FP.UnknownId, out tempTooltipInfo);
						string tooltip = expResourceHyperlinkTooltip.LiteralStringValue;
						if (!string.IsNullOrEmpty(tooltip))
						{
							SetTooltipText(control, loadState, tooltip);
						}
					}
					break;
				}

				case ReportControlType.Gauge:
				{
					// The gauge is evaluated on a clone of the control's definition, and the
					// evaluated clone is what the rendering control receives.
					FenlaNor.AMS.Reporting.ReportGauge gauge = ((FenlaNor.AMS.Reporting.ReportGauge)control.ControlDefinition).Clone();
					ReportControl_SharedHelper.EvaluateGauge(resolver, nameTable, gauge, externalFunctions);
					((FenlaNor.AMS.ReportEngine.Rendering.Gauge)loadState.Control).Definition = gauge.ToReportGaugeExternal();
					break;
				}

				// Nothing is bound for a panel apart from the tab order and accessibility name set
				// after the switch.
				case ReportControlType.Panel:
					ReportControl[] controls = (ReportControl[])control.ControlDefinition;
					FenlaNor.AMS.ReportEngine.Rendering.Panel panel = (FenlaNor.AMS.ReportEngine.Rendering.Panel)loadState.Control;
					break;

				case ReportControlType.DataGrid:
					// A grid is bound only when a child data source exists or the canvas is a
					// Detail canvas. Otherwise it is left empty.
					if (childCanvasDataSource != null || parentCanvas.Type == ReportCanvasType.Detail)
					{
						FenlaNor.AMS.Reporting.ReportGrid grid = ((FenlaNor.AMS.Reporting.ReportGrid)control.ControlDefinition).Clone();
						FenlaNor.AMS.ReportEngine.Rendering.DataGrid dataGrid = (FenlaNor.AMS.ReportEngine.Rendering.DataGrid)loadState.Control;

						ReportControl_SharedHelper.EvaluateGridResult result = ReportControl_SharedHelper.EvaluateGrid(resolver, nameTable, grid, definition, childCanvasDataSource, urlResolver, externalFunctions, parentCanvas);

						dataGrid.Definition = grid.ToReportGridExternal();
						// Each row's links become an array. Null entries stay null so that
						// positions still line up with the grid cells.
						dataGrid.Links = result.Links
							.Select(x => x.Select(y => y == null ? null : y.ToReportLinkParamsExternal()).ToArray())
							.ToArray();
						dataGrid.HeaderLinks = result.HeaderLinks
							.Select(y => y == null ? null : y.ToDataGridHeaderLinkExternal())
							.ToArray();
						dataGrid.Images = result.Images;
					}
					break;

				case ReportControlType.Chart:
					// A chart has the same data-source requirement as the grid. A data source with
					// an IndexInParent of 0 or more is read through the child resolver at that
					// index, and otherwise through the canvas resolver.
					if (childCanvasDataSource != null || parentCanvas.Type == ReportCanvasType.Detail)
					{
						FenlaNor.AMS.Reporting.ReportChart chart = ((FenlaNor.AMS.Reporting.ReportChart)control.ControlDefinition).Clone();

						// Determine which resolver to use based on the chart DataSource.
						IReportResolver chartResolver = null;
						if (chart.DataSource != null && chart.DataSource.IndexInParent >= 0)
						{
							chartResolver = resolver.GetChildResolver(chart.DataSource.IndexInParent);
						}
						else
						{
							chartResolver = resolver;
						}

						FenlaNor.AMS.ReportEngine.Rendering.Chart chartObj = (FenlaNor.AMS.ReportEngine.Rendering.Chart)loadState.Control;

						// Evaluate Title
						ClientSideCharts_Title(chart, chartResolver, nameTable, externalFunctions);

						// Build the series point data and the link parameters of each point
						System.Collections.Generic.List<SeriesPointData> seriesPointData = ReportChartHelper.GetSeriesPointData(chart, childCanvasDataSource, definition, nameTable, externalFunctions, chartResolver);
						FenlaNor.AMS.Reporting.ReportChartSeries[] newSeries =
							seriesPointData.Select(x => x.Series)
							.ToArray();

						// Maps each series to its point links by position. The link at index z is
						// keyed by Points[z], so a LinkParams list longer than its series' Points
						// would index past the end.
						Dictionary<FenlaNor.AMS.Reporting.ReportChartSeries, Dictionary<FenlaNor.AMS.Reporting.ReportChartPoint, ReportLinkParams>> chartPointEventObjectParams = seriesPointData
							.ToDictionary(x => x.Series, x => x.LinkParams.Select((y, z) => Tuple.Create(y, z)).ToDictionary(a => x.Series.Points[a.Item2], a => a.Item1));
						Dictionary<FenlaNor.AMS.Reporting.ReportChartSeries, Dictionary<FenlaNor.AMS.Reporting.ReportChartPoint, ReportLinkParams>> newChartPointEventObjectParams = new Dictionary<FenlaNor.AMS.Reporting.ReportChartSeries, Dictionary<FenlaNor.AMS.Reporting.ReportChartPoint, ReportLinkParams>>(); // Point link parameters keyed by the new points

						// The new series must be on the chart before GetSeriesData reads it.
						chart.Series = newSeries;

						IList<SeriesData> seriesData = ReportControl_SharedHelper.GetSeriesData(chart, chartResolver, nameTable, childCanvasDataSource, chartPointEventObjectParams, externalFunctions);

						// For each series, create new chart points, replacing original object references with new ones
						for (int i = 0; i < seriesData.Count; i++)
						{
							SeriesData resolvedPoints = seriesData[i];
							ReportChartSeries series = chart.Series[i];
							var points = series.Points;

							ReportChartPoint[] newPoints = resolvedPoints.Points.Select((res, index) =>
								{
									ReportChartPoint c = ReportChartPoint.CreateDefault();
									c.Annotation = res.Annotation;
									c.Argument = res.Argument;

									// At most four values are copied, each cloned. Missing or null
									// values keep the defaults from CreateDefault.
									for (int j = 0; j < 4; j++)
									{
										if (res.Values.Length > j && res.Values[j] != null)
										{
											c.Values[j] = res.Values[j].Clone();
										}
									}

									c.Color = res.Color;
									c.ForeColor = res.ForeColor;
									c.LinkedControl = res.LinkedControl;
									return c;
								}).ToArray();

							series.Points = newPoints;

							newChartPointEventObjectParams[series] = seriesData[i].PointLinkParams.ToDictionary(x => newPoints[resolvedPoints.Points.IndexOf(x.Key)], x => x.Value);
						}
						ReportControl_SharedHelper.ResolveSeries(nameTable, chart, chartResolver, externalFunctions);

						// Evaluate Axis
						ClientSideCharts_Axis(nameTable, chartResolver, chart, childCanvasDataSource, definition, externalFunctions);

						// Point links are keyed by strings built in GetLinkedControlAttributes,
						// and the values are converted to the external form.
						chartObj.PointLinkParams = GetLinkedControlAttributes(definition, parentCanvas, seriesData, chart, resolver, userContextForHyperlinksOnly, newChartPointEventObjectParams, timeZoneOffsetMinutes)
							.ToDictionary(x => x.Key, x => x.Value == null ? null : x.Value.ToReportLinkParamsExternal()); // JSON-serializable dictionary

						// Axis data is keyed by axis name, "X", "Y", "X2" or "Y2".
						chartObj.AxisLinkParams = GetAxisDataDictionary(nameTable, childCanvasDataSource, chart, chartResolver, parentCanvas, definition, ReportControl_SharedHelper.ConvertUtcToLocal(DateTime.UtcNow, timeZoneOffsetMinutes).Date, externalFunctions)
							.ToDictionary(x => x.Key, x => x.Value.ToAxisDataExternal()); // JSON-serializable dictionary

						chartObj.Definition = chart.ToReportChartExternal();

						// A null appearance name uses the "Default" palette. A palette name that
						// is not in the dictionary leaves PaletteColors unset.
						string paletteName = "Default";
						if (chartObj.Definition.AppearanceName != null)
						{
							paletteName = chartObj.Definition.AppearanceName;
						}
						if (paletteDictionary.ContainsKey(paletteName))
						{
							chartObj.PaletteColors = paletteDictionary[paletteName];
						}
					}
					break;

				// A registration code is built from the person and group ids resolved from the
				// expression's data source. Any result that is not an Int32 passes FP.UnknownId
				// for that id.
				case ReportControlType.CampRegistrationCode:
				{
					string tempCampId = string.Empty;
					FenlaNor.AMS.ReportEngine.Rendering.Label label5 = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
					if (label5 == null)
					{
						((FenlaNor.AMS.ReportEngine.Rendering.Label)loadState.Control).Text = tempCampId;
					}
					else
					{
						ReportDataSource datasource = null;
						if (control.Expression != null)
						{
							datasource = control.Expression.DataSource;
						}

						ReportBenchmarkInfo tempBenchmarkInfo = null;
						object tempPersonId, tempGroupId;
						ReportResolverValueType valueTypePersonid = ReportUtilsDB.ResolveValue("Person.Person", null, resolver, datasource, out tempPersonId, FP.UnknownId, out tempBenchmarkInfo);
						int personId = FP.UnknownId;
						if (valueTypePersonid == ReportResolverValueType.Int32)
						{
							personId = (int)tempPersonId;
						}

						ReportResolverValueType valueTypeGroupid = ReportUtilsDB.ResolveValue("Group.Group", null, resolver, datasource, out tempGroupId, FP.UnknownId, out tempBenchmarkInfo);
						int groupId = FP.UnknownId;
						if (valueTypeGroupid == ReportResolverValueType.Int32)
						{
							groupId = (int)tempGroupId;
						}

						label5.Text = urlResolver.GetCampRegistrationCode(personId, groupId);
					}
					break;
				}

				// Without a hyperlink the web link shows empty text. With one, it shows the
				// literal text and navigates to LinkValue unchanged.
				case ReportControlType.WebLink:
				{
					string webLinkText = string.Empty;
					FenlaNor.AMS.ReportEngine.Rendering.Label label2 = (FenlaNor.AMS.ReportEngine.Rendering.Label)loadState.Control;
					if (!includeHyperlink)
					{
						label2.Text = webLinkText;
					}
					else
					{
						label2.Text = control.Expression.LiteralStringValue;

						label2.NavigateUrl = control.LinkValue;
					}
					break;
				}

				case ReportControlType.SVG:
				{
					// The SVG is evaluated on a clone. EvaluateSVGElement changes fills and text
					// in place and walks child elements, collecting link parameters keyed by
					// linked control name.
					FenlaNor.AMS.Layouts.SvgSettings svg = ((FenlaNor.AMS.Layouts.SvgSettings)control.ControlDefinition).Clone();
					FenlaNor.AMS.ReportEngine.Rendering.SVG svgObj = (FenlaNor.AMS.ReportEngine.Rendering.SVG)loadState.Control;

					// Link parameters by linked control name
					Dictionary<string, ReportLinkParams> elementIdLinkParams = new Dictionary<string, ReportLinkParams>();
					foreach (SvgElement element in svg.Elements)
					{
						EvaluateSVGElement(element, resolver, nameTable, externalFunctions, definition, parentCanvas, timeZoneOffsetMinutes, elementIdLinkParams);
					}

					svgObj.Definition = svg.ToSvgSettingsExternal();
					svgObj.ElementLinkParams = elementIdLinkParams
						.ToDictionary(x => x.Key, x => x.Value.ToReportLinkParamsExternal());
					break;
				}
			}

            // Bind TabOrder and AccessibilityName
            loadState.Control.TabOrder = control.TabOrder;
            // Tab order and accessibility name are set for every type, including types with no
            // case in the switch.
            loadState.Control.AccessibilityName = control.AccessibilityName;

			// Set benchmark colors
			loadState.BenchmarkBackColor = benchmarkBackColor;
			// These stay null for every type except a Label whose benchmark gave both colors. The
			// dynamic color formulas then have no benchmark base.
			loadState.BenchmarkForeColor = benchmarkForeColor;
			loadState.BenchmarkBackColorHover = benchmarkBackColorHover;
			loadState.BenchmarkForeColorHover = benchmarkForeColorHover;
		}

		/// <summary>
		/// The value is shifted down by 24 bits and masked to one byte. The mask matters because
		/// the shift keeps the sign: Black &gt;&gt; 24 is -1, and -1 &amp; 0xFF gives 255.
		/// </summary>
		public static int GetAlpha(int argb)
		{
			return ((argb >> 24) & 0xFF);
		}

		/// <summary>
		/// A non-empty expression string becomes a formula. Otherwise the fixed color becomes an
		/// integer literal.
		/// </summary>
		public static ReportExpression GetColorExpression(string colorExpressionString, int color)
		{
			return !string.IsNullOrEmpty(colorExpressionString)
				? ReportExpression.CreateFormula(colorExpressionString)
				: ReportExpression.CreateLiteral(color);
		}

		/// <summary>
		/// Evaluates the expression and returns the result's text, or an empty string when the
		/// result is null.
		/// </summary>
		private static string ResolveFormula(ReportExpression reportExpression, IReportResolver resolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions)
		{
			string resolvedString = string.Empty;
			object flashColorObj;
            ReportBenchmarkInfo benchmarkInfo;
            ReportExpressionDB.ResolveValue(reportExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out flashColorObj, FP.UnknownId, out benchmarkInfo);
			if (flashColorObj != null)
			{
				resolvedString = flashColorObj.ToString();
			}
			return resolvedString;
		}

		/// <summary>
		/// Turns a color expression into an ARGB integer, defaulting to opaque Black. A formula
		/// needs both a resolver and a name table, and its result's text must parse as an integer.
		/// For example, "16711680" gives 16711680, while "#FF0000" fails and keeps Black. A double
		/// literal is cut toward zero, so 255.9 becomes 255, and any other literal type stays
		/// Black.
		/// </summary>
		public static int ResolveColor(ReportExpression fillExpression, IReportResolver resolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions)
		{
			int color = Black;
			if (fillExpression != null)
			{
				if (fillExpression.Type == ReportExpressionType.Formula)
				{
					int tempColor;
					if (resolver != null && nameTable != null)
					{
						string flashColor = ResolveFormula(fillExpression, resolver, nameTable, expressionFunctions);
						object flashColorObj;
						ReportBenchmarkInfo benchmarkInfo;
						ReportExpressionDB.ResolveValue(fillExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out flashColorObj, FP.UnknownId, out benchmarkInfo);
						if (flashColorObj != null && int.TryParse(flashColorObj.ToString(), out tempColor))
						{
							color = tempColor;
						}
					}
				}
				else if (fillExpression.Type == ReportExpressionType.LiteralDouble)
				{
					color = (int)fillExpression.LiteralDoubleValue;
				}
				else if (fillExpression.Type == ReportExpressionType.LiteralInt32)
				{
					color = fillExpression.LiteralInt32Value;
				}
			}
			return color;
		}

		/// <summary>
		/// Returns the element's text, or the evaluated text when the text is a formula. The result
		/// is empty when the text is empty, or when a formula has no resolver or name table.
		/// </summary>
		public static string ResolveText(SvgElement element, IReportResolver resolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions)
		{
			string resolvedText = string.Empty;
			if (!string.IsNullOrEmpty(element.Text))
			{
				if (element.TextIsFormula)
				{
					if (resolver != null && nameTable != null)
					{
						resolvedText = ResolveFormula(ReportExpression.CreateFormula(element.Text), resolver, nameTable, expressionFunctions);
					}
				}
				else
				{
					resolvedText = element.Text;
				}
			}
			return resolvedText;
		}

		/// <summary>
		/// Evaluates one SVG element in place, then its children with the same link dictionary.
		/// Fill colors, linked-control links and text are handled only for element types that
		/// support them. A linked control name used by several elements keeps the last link
		/// resolved.
		/// </summary>
		public static void EvaluateSVGElement(SvgElement element, IReportResolver resolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions, ReportDefinition definition, ReportCanvas parentCanvas, int timeZoneOffsetMinutes, Dictionary<string, ReportLinkParams> linkParamsDictionary)
		{
			// The name map is rebuilt on every call, recursive calls included. When names repeat,
			// the first control with that name wins.
			Dictionary<string, ReportControl> allCanvasControlsDictionary = ReportCanvasAdapter.GetAllControls(parentCanvas.Controls)
				.GroupBy(x => x.Name)
				.ToDictionary(x => x.Key, x => x.First());

			if (SvgElement.HasProperty(element.Type, SvgElementProperty.Fill))
			{
				// Each of the three fills resolves to a formula value when its expression string
				// is set, and otherwise keeps the element's current color as a literal.
				element.Fill = ResolveColor(GetColorExpression(element.FillExpressionString, element.Fill), resolver, nameTable, expressionFunctions);
				element.HoverFill = ResolveColor(GetColorExpression(element.HoverFillExpressionString, element.HoverFill), resolver, nameTable, expressionFunctions);
				element.SelectedFill = ResolveColor(GetColorExpression(element.SelectedFillExpressionString, element.SelectedFill), resolver, nameTable, expressionFunctions);
			}

			if (SvgElement.HasProperty(element.Type, SvgElementProperty.LinkedControl))
			{
				if (!string.IsNullOrEmpty(element.LinkedControl))
				{
					string controlName = element.LinkedControl;
					ReportControl linkedControl;
					// A linked control name that is not on the canvas adds no link.
					if (allCanvasControlsDictionary.TryGetValue(controlName, out linkedControl))
					{
						ReportLinkProperties linkProperties = ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentCanvas, linkedControl);
						ReportLinkParams resolvedEventItemLinkParams = ReportControl_Shared.GetResolvedItemLinkParams(
							linkProperties,
							resolver,
							ReportControl_SharedHelper.ConvertUtcToLocal(DateTime.UtcNow, timeZoneOffsetMinutes).Date,
							linkedControl.Expression,
							definition
						);

						linkParamsDictionary[controlName] = resolvedEventItemLinkParams;
					}
				}
			}

			if (SvgElement.HasProperty(element.Type, SvgElementProperty.Text))
			{
				element.Text = ResolveText(element, resolver, nameTable, expressionFunctions);
			}

			if (SvgElement.HasProperty(element.Type, SvgElementProperty.Children))
			{
				foreach (SvgElement child in element.Children)
				{
					EvaluateSVGElement(child, resolver, nameTable, expressionFunctions, definition, parentCanvas, timeZoneOffsetMinutes, linkParamsDictionary);
				}
			}
		}

		/// <summary>
		/// Builds axis label data keyed by axis target name, using the base date the caller passes.
		/// A target outside the four named ones uses the empty string as its key, and a later axis
		/// with the same key replaces an earlier one.
		/// </summary>
		public static Dictionary<string, ReportChartHelper.AxisData> GetAxisDataDictionary(ReportExpressionNameTable nameTable, IReportChildCanvasDataSource childCanvasDataSource, FenlaNor.AMS.Reporting.ReportChart chartDefinition, IReportResolver chartResolver, ReportCanvas parentCanvas, ReportDefinition definition, DateTime baseDate, IExpressionFunctions expressionFunctions)
		{
			Dictionary<string, ReportChartHelper.AxisData> axisDataDictionary = new Dictionary<string, ReportChartHelper.AxisData>();
			foreach (ReportChartAxis axis in chartDefinition.Axes)
			{
				string axisName = string.Empty;
				switch (axis.Target)
				{
					case ReportChartAxisTarget.X:
						axisName = "X";
						break;
					case ReportChartAxisTarget.Y:
						axisName = "Y";
						break;
					case ReportChartAxisTarget.X2:
						axisName = "X2";
						break;
					case ReportChartAxisTarget.Y2:
						axisName = "Y2";
						break;
				}
				axisDataDictionary[axisName] = ReportChartHelper.GetAxisLabels(chartResolver, nameTable, childCanvasDataSource, axis, expressionFunctions, parentCanvas, definition, baseDate);
			}

			return axisDataDictionary;
		}

		/// <summary>
		/// Collects link parameters for chart points whose LinkedControl is set. Keys join the
		/// series index, the control name and the point index, so series 0, control "Detail", point
		/// 3 gives "0Detail3". A link is resolved from the linked control when it is on the canvas.
		/// Otherwise the link already attached to the point at the same position is used, when
		/// there is one.
		/// </summary>
		private static Dictionary<string, ReportLinkParams> GetLinkedControlAttributes(ReportDefinition definition, ReportCanvas parentCanvas, IList<SeriesData> series, FenlaNor.AMS.Reporting.ReportChart chart, IReportResolver resolver, UserContextRoleMember userContextForHyperlinksOnly, Dictionary<FenlaNor.AMS.Reporting.ReportChartSeries, Dictionary<FenlaNor.AMS.Reporting.ReportChartPoint, ReportLinkParams>> seriesPoints, int timeZoneOffsetMinutes)
		{
			// Link parameters associated with bars and points on charts
			Dictionary<string, ReportLinkParams> attributes = new Dictionary<string, ReportLinkParams>();
			Dictionary<string, ReportControl> allCanvasControlsDictionary = ReportCanvasAdapter.GetAllControls(parentCanvas.Controls).GroupBy(x => x.Name).ToDictionary(x => x.Key, x => x.First());

			for (int i = 0; i < series.Count; i++)
			{
				SeriesData currentSeries = series[i];
				ReportChartSeries currentChartSeries = chart.Series[i];
				// A series with no entry in seriesPoints gets an empty map, so none of its points
				// has a fallback link.
				Dictionary<ReportChartPoint, ReportLinkParams> seriesPointsDictionary = seriesPoints.TryGetValue(currentChartSeries, out Dictionary<ReportChartPoint, ReportLinkParams> seriesPointsDictionaryIn) ? seriesPointsDictionaryIn : new Dictionary<ReportChartPoint, ReportLinkParams>();
				// Built from the chart's current points in order, with null where no link exists.
				// It is indexed by j, so the resolved series must not have more points than the
				// chart series.
				List<ReportLinkParams> existingResolvedItemLinkParams = currentChartSeries.Points.Select(x => {
					if(!seriesPointsDictionary.TryGetValue(x, out var linkParams)) {
						return null;
					}
					return linkParams;
				}).ToList();

				for (int j = 0; j < currentSeries.Points.Count; j++)
				{
					ReportChartPoint point = currentSeries.Points[j];

					// Check for a link on this bar
					if (!string.IsNullOrEmpty(point.LinkedControl))
					{
						ReportControl linkedControl;
						if (!attributes.ContainsKey(point.LinkedControl) && allCanvasControlsDictionary.TryGetValue(point.LinkedControl, out linkedControl))
						{
							ReportLinkProperties linkProperties = ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentCanvas, linkedControl);
							ReportLinkParams resolvedEventItemLinkParams = ReportControl_Shared.GetResolvedItemLinkParams(
								linkProperties,
								resolver,
								ReportControl_SharedHelper.ConvertUtcToLocal(DateTime.UtcNow, timeZoneOffsetMinutes).Date,
								linkedControl.Expression,
								definition
							);

							attributes[i.ToString() + point.LinkedControl + j.ToString()] = resolvedEventItemLinkParams;
						}
						else if (existingResolvedItemLinkParams[j] != null)
						{
							attributes[i.ToString() + point.LinkedControl + j.ToString()] = existingResolvedItemLinkParams[j];
						}
					}
				}
			}

			return attributes;
		}

		/// <summary>
		/// Replaces the title expression with a literal of the evaluated title. It falls back to
		/// the title's creation-time text when the result is null. A literal title with empty text
		/// is left as it is.
		/// </summary>
		private static void ClientSideCharts_Title(FenlaNor.AMS.Reporting.ReportChart chartDefinition, IReportResolver chartResolver, ReportExpressionNameTable nameTable, IExpressionFunctions expressionFunctions)
		{
			// Title
			if (chartDefinition.Title != null)
			{
				string initialTitleExpressionString = chartDefinition.Title.Expression.GetExpressionAsStringAtCreateTime("");
				if (chartDefinition.Title.Expression.Type != ReportExpressionType.LiteralString || !string.IsNullOrEmpty(initialTitleExpressionString))
				{
					string title = ReportControl_SharedHelper.GetChartTitle(chartDefinition.Title, chartResolver, nameTable, expressionFunctions);
					chartDefinition.Title.Expression = ReportExpression.CreateLiteral(title ?? initialTitleExpressionString);
				}
			}
		}

		/// <summary>
		/// Secondary-axis use is known once any series is on the secondary axis. Lines and strips
		/// are resolved first, then each axis title becomes a literal and the axis bounds are
		/// fixed.
		/// </summary>
		private static void ClientSideCharts_Axis(ReportExpressionNameTable nameTable, IReportResolver chartResolver, FenlaNor.AMS.Reporting.ReportChart chartDefinition, IReportChildCanvasDataSource childCanvasDataSource, ReportDefinition definition, IExpressionFunctions expressionFunctions)
		{
			bool hasSecondaryAxis = false;
			for (int i = 0; i < chartDefinition.Series.Length; i++)
			{
				if (chartDefinition.Series[i].ShowOnSecondaryAxis)
				{
					hasSecondaryAxis = true;
				}
			}

			ReportControl_SharedHelper.ResolveLinesAndStrips(chartDefinition, chartResolver, nameTable, hasSecondaryAxis, childCanvasDataSource, definition, expressionFunctions);

			// Axis
			foreach (ReportChartAxis axis in chartDefinition.Axes)
			{
				axis.Title.Expression = ReportExpression.CreateLiteral(axis.Title.Expression.GetExpressionAsStringAtCreateTime(""));
				ClientSideCharts_Axis_AppendMinMax(nameTable, chartResolver, chartDefinition, axis, expressionFunctions);
			}
		}

		/// <summary>
		/// Replaces the axis minimum and maximum with literals when at least one of them resolves
		/// to a number or a date. Numbers are shifted down by HorizontalAxisCrosses, so a minimum
		/// of 10 with crosses 5 becomes 5. A missing side takes the default and reversed bounds are
		/// swapped. For example, a lone minimum of 150 gives 150 and 100, which becomes 100 to 150.
		/// If neither side resolves to a number or a date, both stay unchanged.
		/// </summary>
		private static void ClientSideCharts_Axis_AppendMinMax(ReportExpressionNameTable nameTable, IReportResolver chartResolver, FenlaNor.AMS.Reporting.ReportChart chartDefinition, FenlaNor.AMS.Reporting.ReportChartAxis axisDefinition, IExpressionFunctions expressionFunctions)
		{
			ExpressionValue valueA = ExpressionValue.Null;
			if (axisDefinition.Minimum != null)
			{
				valueA = ReportChartHelper.GetExpressionValueAtBindTime(axisDefinition.Minimum, chartResolver, nameTable, expressionFunctions);
				if (valueA.Type == ExpressionValueType.Double)
				{
					valueA = ExpressionValue.Create(valueA.AsNullableDouble().Value - chartDefinition.HorizontalAxisCrosses);
				}
			}

			ExpressionValue valueB = ExpressionValue.Null;
			if (axisDefinition.Maximum != null)
			{
				valueB = ReportChartHelper.GetExpressionValueAtBindTime(axisDefinition.Maximum, chartResolver, nameTable, expressionFunctions);
				if (valueB.Type == ExpressionValueType.Double)
				{
					valueB = ExpressionValue.Create(valueB.AsNullableDouble().Value - chartDefinition.HorizontalAxisCrosses);
				}
			}

			if (valueA.Type == ExpressionValueType.Double || valueB.Type == ExpressionValueType.Double)
			{
				double valueAActual = valueA.AsNullableDouble() ?? _axisDefaultMinValueDouble;
				double valueBActual = valueB.AsNullableDouble() ?? _axisDefaultMaxValueDouble;
				if (valueAActual > valueBActual)
				{
					double valueSwap = valueAActual;
					valueAActual = valueBActual;
					valueBActual = valueSwap;
				}
				axisDefinition.Minimum = ReportExpression.CreateLiteral(valueAActual);
				axisDefinition.Maximum = ReportExpression.CreateLiteral(valueBActual);
			}
			else if (valueA.Type == ExpressionValueType.DateTime || valueB.Type == ExpressionValueType.DateTime)
			{
				// The date case works like the number case: a missing side uses the fallback date,
				// and reversed bounds are swapped.
				DateTime valueAActual = valueA.AsNullableDate() ?? _axisDefaultMinValueDateTime;
				DateTime valueBActual = valueB.AsNullableDate() ?? _axisDefaultMaxValueDateTime;
				if (valueAActual > valueBActual)
				{
					DateTime valueSwap = valueAActual;
					valueAActual = valueBActual;
					valueBActual = valueSwap;
				}
				axisDefinition.Minimum = ReportExpression.CreateLiteral(valueAActual);
				axisDefinition.Maximum = ReportExpression.CreateLiteral(valueBActual);
			}
		}

		/// <summary>
		/// Writes a JavaScript Date constructor call. The month is reduced by one because
		/// JavaScript months count from zero, so March (3) is written as 2.
		/// </summary>
		public static string GetDate(DateTime value)
		{
			return string.Format("new Date({0},{1},{2},{3},{4},{5})",
				value.Year,
				value.Month - 1,
				value.Day,
				value.Hour,
				value.Minute,
				value.Second);
		}

		/// <summary>
		/// Only the "%d" and "d/MM" formats are applied, and only to date arguments. The argument
		/// becomes a string literal, so "%d" leaves just the day number.
		/// </summary>
		private static void ApplyArgumentFormatting(FenlaNor.AMS.Reporting.ReportChart chartDefinition, SeriesData data, int valueIndex)
		{
			string args = chartDefinition.ArgumentFormatString;
			if (args == "%d" || args == "d/MM")
			{
				if (data.Points[valueIndex].Argument.Type == ReportExpressionType.LiteralDateTime)
				{
					data.Points[valueIndex].Argument = FenlaNor.AMS.Reporting.ReportExpression.CreateLiteral(data.Points[valueIndex].Argument.LiteralDateTimeValue.ToString(chartDefinition.ArgumentFormatString));
				}
			}
		}

		/// <summary>
		/// Evaluates formula expressions after Bind and overrides what Load and Bind set. The color
		/// formulas start from the benchmark colors Bind cached, and the label's edit-mode link
		/// from Bind is kept.
		/// </summary>
		public static void BindDynamicExpressions(ReportDefinition definition, ReportCanvas parentCanvas, ReportControl control, ReportControlLoadState loadState, IReportResolver resolver, ReportExpressionNameTable nameTable, UserContextRoleMember roleMember, UserContextRoleMember userContextForHyperlinksOnly, IUrlResolver urlResolver, IExpressionFunctions expressionFunctions, int timeZoneOffsetMinutes, Dictionary<string, ReportControl> allCanvasControlsDictionary)
		{
			// bind dynamic expressions
			bool includeHyperlink = (userContextForHyperlinksOnly.RoleMembershipId == roleMember.RoleMembershipId && (control.LinkMode != ReportItemLinkMode.None || control.Type == ReportControlType.WebLink || control.Type == ReportControlType.ResourceHyperLink));

			// Cache some benchmark info for the colors.
			int? benchmarkBackColor = loadState.BenchmarkBackColor;
			int? benchmarkForeColor = loadState.BenchmarkForeColor;
			int? benchmarkBackColorHover = loadState.BenchmarkBackColorHover;
			int? benchmarkForeColorHover = loadState.BenchmarkForeColorHover;

			string tempVisibleExpressionRaw = control.VisibleExpressionRaw;
			// The constants "0" and "1" were already applied by Load. A dynamic expression that
			// throws leaves a null value, and the control stays visible. Only a result of exactly
			// 0 hides it. For example, 0 hides the control, while 2 or a result with no number
			// shows it.
			if (tempVisibleExpressionRaw != "0"
			&& tempVisibleExpressionRaw != "1"
			&& control.GetVisibleExpressionDynamic(expressionFunctions) != null
			)
			{
				ExpressionValue visibleExpressionValue = ExpressionValue.Null;
				try
				{
					visibleExpressionValue = control.GetVisibleExpressionDynamic(expressionFunctions).Evaluate(nameTable);
				}
				catch (Exception)
				{
					// An expression that cannot be evaluated leaves the value null.
				}

				double? visibleExpressionValueDouble = visibleExpressionValue.AsNullableDouble();
				loadState.Control.Visible = !visibleExpressionValueDouble.HasValue || !(visibleExpressionValueDouble.Value == 0.0);
			}

			// Background Color
			ReportExpression bcExpression = control.BackColorExpression;
			// Each color formula is combined with the benchmark color for that slot, which is null
			// when Bind did not set one. A null result leaves the color set earlier.
			if (bcExpression != null && bcExpression.Type == ReportExpressionType.Formula)
			{
				int? backColor = ReportControl_SharedHelper.BindColor(benchmarkBackColor, control.BackColorArgb, control.BackColorExpression.GetFormulaExpression(expressionFunctions), nameTable);
				if (backColor != null)
				{
					loadState.Control.BackColor = backColor.Value;
				}
			}

			// Background Color Hover
			ReportExpression bcHoverExpression = control.BackColorHoverExpression;
			if (bcHoverExpression != null && bcHoverExpression.Type == ReportExpressionType.Formula)
			{
				int? backColorHover = ReportControl_SharedHelper.BindColor(benchmarkBackColorHover, control.BackColorHoverArgb, control.BackColorHoverExpression.GetFormulaExpression(expressionFunctions), nameTable);
				if (backColorHover != null)
				{
					loadState.Control.BackColorHover = backColorHover.Value;
				}
			}

			// Foreground Color
			ReportExpression fcExpression = control.ForeColorExpression;
			if (fcExpression != null && fcExpression.Type == ReportExpressionType.Formula)
			{
				int? foreColor = ReportControl_SharedHelper.BindColor(benchmarkForeColor, control.ForeColorArgb, control.ForeColorExpression.GetFormulaExpression(expressionFunctions), nameTable);
				if (foreColor != null)
				{
					// Fore and hover text colors reach only a Label.
					FenlaNor.AMS.ReportEngine.Rendering.Label textCtl = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
					if (textCtl != null)
					{
						textCtl.TextColor = foreColor.Value;
					}
				}
			}

			// Foreground Color Hover
			ReportExpression fcHoverExpression = control.ForeColorHoverExpression;
			if (fcHoverExpression != null && fcHoverExpression.Type == ReportExpressionType.Formula)
			{
				int? foreColorHover = ReportControl_SharedHelper.BindColor(benchmarkForeColorHover, control.ForeColorHoverArgb, control.ForeColorHoverExpression.GetFormulaExpression(expressionFunctions), nameTable);
				if (foreColorHover != null)
				{
					FenlaNor.AMS.ReportEngine.Rendering.Label textCtl = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
					if (textCtl != null)
					{
						textCtl.TextColorHover = foreColorHover.Value;
					}
				}
			}

			// Border Colors and Widths
			bool widthChanged = false;
			bool heightChanged = false;
			int tempBorderColorArgb = control.BorderColorArgb;
			// A stored width of -1 is read as 0.
			int tempBorderWidthLeft = (control.BorderWidthLeft == -1 ? 0 : control.BorderWidthLeft);
			int tempBorderWidthRight = (control.BorderWidthRight == -1 ? 0 : control.BorderWidthRight);
			int tempBorderWidthBottom = (control.BorderWidthBottom == -1 ? 0 : control.BorderWidthBottom);
			int tempBorderWidthTop = (control.BorderWidthTop == -1 ? 0 : control.BorderWidthTop);
			// When any border expression exists, all four widths and the color are worked out and
			// applied together. This replaces the border that Load skipped.
			if (control.BorderColorExpression != null || control.BorderWidthLeftExpression != null || control.BorderWidthTopExpression != null || control.BorderWidthRightExpression != null || control.BorderWidthBottomExpression != null)
			{
				ReportExpression bcbcExpression = control.BorderColorExpression;
				if (bcbcExpression != null && bcbcExpression.Type == ReportExpressionType.Formula)
				{
					// Border color formulas have no benchmark base.
					int? borderColor = ReportControl_SharedHelper.BindColor(null, control.BorderColorArgb, control.BorderColorExpression.GetFormulaExpression(expressionFunctions), nameTable);
					if (borderColor != null)
					{
						tempBorderColorArgb = borderColor.Value;
					}
				}

				if (control.BorderWidthBottomExpression != null && control.BorderWidthBottomExpression.Type == ReportExpressionType.Formula)
				{
					object bwObj;
					ReportBenchmarkInfo benchmarkInfo;
					ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.BorderWidthBottomExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out bwObj, FP.UnknownId, out benchmarkInfo);
					if (valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double)
					{
						if (bwObj != null)
						{
							// A resolved width is cut toward zero, so 2.7 gives 2. A changed top
							// or bottom width marks the height as changed, and a changed left or
							// right width marks the width as changed. The bounds step below then
							// copies that size from loadState.Bounds into the control.
							tempBorderWidthBottom = (int)((double)bwObj);
							heightChanged = true;
						}
					}
				}

				if (control.BorderWidthTopExpression != null && control.BorderWidthTopExpression.Type == ReportExpressionType.Formula)
				{
					object bwObj;
					ReportBenchmarkInfo benchmarkInfo;
					ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.BorderWidthTopExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out bwObj, FP.UnknownId, out benchmarkInfo);
					if (valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double)
					{
						if (bwObj != null)
						{
							tempBorderWidthTop = (int)((double)bwObj);
							heightChanged = true;
						}
					}
				}

				if (control.BorderWidthLeftExpression != null && control.BorderWidthLeftExpression.Type == ReportExpressionType.Formula)
				{
					object bwObj;
					ReportBenchmarkInfo benchmarkInfo;
					ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.BorderWidthLeftExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out bwObj, FP.UnknownId, out benchmarkInfo);
					if (valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double)
					{
						if (bwObj != null)
						{
							tempBorderWidthLeft = (int)((double)bwObj);
							widthChanged = true;
						}
					}
				}

				if (control.BorderWidthRightExpression != null && control.BorderWidthRightExpression.Type == ReportExpressionType.Formula)
				{
					object bwObj;
					ReportBenchmarkInfo benchmarkInfo;
					ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.BorderWidthRightExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out bwObj, FP.UnknownId, out benchmarkInfo);
					if (valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double)
					{
						if (bwObj != null)
						{
							tempBorderWidthRight = (int)((double)bwObj);
							widthChanged = true;
						}
					}
				}

				loadState.Control.BorderThickness = new Thickness(tempBorderWidthLeft, tempBorderWidthTop, tempBorderWidthRight, tempBorderWidthBottom);
				loadState.Control.BorderStyle = BorderStyle.Solid;
				loadState.Control.BorderColor = tempBorderColorArgb;
			}

			// Tooltip
			ReportExpression tooltipExpression = control.Tooltip;
			// Only formula tooltips are handled here; literal tooltips were set in Bind. A null or
			// empty result keeps the current tooltip.
			if (tooltipExpression != null && tooltipExpression.Type == ReportExpressionType.Formula)
			{
				object tooltipValueDynamic;
				ReportBenchmarkInfo tempBenchmarkInfo;
				ReportExpressionDB.ResolveValue(control.Tooltip, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tooltipValueDynamic, FP.UnknownId, out tempBenchmarkInfo);
				string tooltip = null;

				if (tooltipValueDynamic != null)
				{
					tooltip = tooltipValueDynamic.ToString();
				}
				if (!string.IsNullOrEmpty(tooltip))
				{
					SetTooltipText(control, loadState, tooltip);
				}
			}

			// FontSize
			ReportExpression fontSizeExpression = control.FontSizeExpression;
			// A font size applies only when the result is a double and the control is a Label.
			// Load left the size unset in this case.
			if (fontSizeExpression != null && fontSizeExpression.Type == ReportExpressionType.Formula)
			{
				object fontSizeObj;
				ReportBenchmarkInfo benchmarkInfo;
				ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.FontSizeExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out fontSizeObj, FP.UnknownId, out benchmarkInfo);
				if (valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double)
				{
					if (fontSizeObj != null)
					{
						FenlaNor.AMS.ReportEngine.Rendering.Label textCtl = loadState.Control as FenlaNor.AMS.ReportEngine.Rendering.Label;
						if (textCtl != null)
						{
							textCtl.Font.Size = (double)fontSizeObj;
						}
					}
				}
			}

            // Position and size start from the design-time values and are replaced only by
            // expressions that resolve.
            double controlLocationX = control.LocationX;
			double controlLocationY = control.LocationY;
			double controlSizeX = control.SizeX;
			double controlSizeY = control.SizeY;

			// Location and Size
			bool locationChanged = false;
			bool locationChanged2 = false;
			ReportExpression controlLocationXExpression = control.LocationXExpression;
			ReportExpression controlSizeXExpression = control.SizeXExpression;
			ReportExpression controlLocationYExpression = control.LocationYExpression;
			ReportExpression controlSizeYExpression = control.SizeYExpression;
			// Each position or size formula is read in one of two ways. A numeric result is cut to
			// whole pixels, so 12.8 becomes 12. A string such as "25%" becomes the fraction 0.25
			// and adds the matching proportional layout flag. Any other result, or a percentage
			// that will not parse, keeps the design-time value.
			if ((controlLocationYExpression != null && controlLocationYExpression.Type == ReportExpressionType.Formula)
			    || ((controlSizeYExpression != null && controlSizeYExpression.Type == ReportExpressionType.Formula)
			        || ((controlLocationXExpression != null && controlLocationXExpression.Type == ReportExpressionType.Formula)
			            || (controlSizeXExpression != null && controlSizeXExpression.Type == ReportExpressionType.Formula))))
			{
				if (controlLocationXExpression != null && controlLocationXExpression.Type == ReportExpressionType.Formula)
				{
					object tempLocationXObj;
					ReportBenchmarkInfo benchmarkInfo;
					ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.LocationXExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tempLocationXObj, FP.UnknownId, out benchmarkInfo);
					if (valueType != ReportResolverValueType.String)
					{
						if ((valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double) && tempLocationXObj != null)
						{
							locationChanged = true;
							controlLocationX = (int)((double)tempLocationXObj);
						}
					}
					else
					{
						if (tempLocationXObj != null)
						{
							double proportionalX = GetPercentageValue((string)tempLocationXObj);
							if (proportionalX != -1)
							{
								locationChanged = true;
								controlLocationX = proportionalX;
								loadState.Control.LayoutFlags = loadState.Control.LayoutFlags == AbsoluteLayoutFlags.None ?
									AbsoluteLayoutFlags.XProportional : loadState.Control.LayoutFlags | AbsoluteLayoutFlags.XProportional;
							}
						}
					}
				}

				if (controlLocationYExpression != null && controlLocationYExpression.Type == ReportExpressionType.Formula)
				{
					object tempLocationYObj;
					ReportBenchmarkInfo benchmarkInfo;
					ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.LocationYExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tempLocationYObj, FP.UnknownId, out benchmarkInfo);
					if (valueType != ReportResolverValueType.String)
					{
						if ((valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double) && tempLocationYObj != null)
						{
							locationChanged2 = true;
							controlLocationY = (int)((double)tempLocationYObj);
						}
					}
					else
					{
						if (tempLocationYObj != null)
						{
							double proportionalY = GetPercentageValue((string)tempLocationYObj);
							if (proportionalY != -1)
							{
								locationChanged2 = true;
								controlLocationY = proportionalY;
								loadState.Control.LayoutFlags = loadState.Control.LayoutFlags == AbsoluteLayoutFlags.None ?
									AbsoluteLayoutFlags.YProportional : loadState.Control.LayoutFlags | AbsoluteLayoutFlags.YProportional;
							}
						}
					}
				}

				if (controlSizeYExpression != null && controlSizeYExpression.Type == ReportExpressionType.Formula)
				{
					object tempSizeYObj;
					ReportBenchmarkInfo benchmarkInfo;
					ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.SizeYExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tempSizeYObj, FP.UnknownId, out benchmarkInfo);
					if (valueType != ReportResolverValueType.String)
					{
						if ((valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double) && tempSizeYObj != null)
						{
							heightChanged = true;
							controlSizeY = (int)((double)tempSizeYObj);
						}
					}
					else
					{
						if (tempSizeYObj != null)
						{
							double proportionalY = GetPercentageValue((string)tempSizeYObj);
							if (proportionalY != -1)
							{
								heightChanged = true;
								controlSizeY = proportionalY;
								loadState.Control.LayoutFlags = loadState.Control.LayoutFlags == AbsoluteLayoutFlags.None ?
									AbsoluteLayoutFlags.HeightProportional : loadState.Control.LayoutFlags | AbsoluteLayoutFlags.HeightProportional;
							}
						}
					}
				}

				if (controlSizeXExpression != null && controlSizeXExpression.Type == ReportExpressionType.Formula)
				{
					object tempSizeXObj;
					ReportBenchmarkInfo benchmarkInfo;
					ReportResolverValueType valueType = ReportExpressionDB.ResolveValue(control.SizeXExpression, resolver, expressionFunctions, nameTable, null, ReportExpressionNameTableMode.None, out tempSizeXObj, FP.UnknownId, out benchmarkInfo);
					if (valueType != ReportResolverValueType.String)
					{
						if ((valueType == ReportResolverValueType.Double || valueType == ReportResolverValueType.Double) && tempSizeXObj != null)
						{
							widthChanged = true;
							controlSizeX = (int)((double)tempSizeXObj);
						}
					}
					else
					{
						if (tempSizeXObj != null)
						{
							double proportionalX = GetPercentageValue((string)tempSizeXObj);
							if (proportionalX != -1)
							{
								widthChanged = true;
								controlSizeX = proportionalX;
								loadState.Control.LayoutFlags = loadState.Control.LayoutFlags == AbsoluteLayoutFlags.None ?
									AbsoluteLayoutFlags.WidthProportional : loadState.Control.LayoutFlags | AbsoluteLayoutFlags.WidthProportional;
                            }
						}
					}
				}
			}

			// The load state's bounds are always rebuilt, including the design-time values for
			// anything not resolved.
			loadState.Bounds = new Rectangle(controlLocationX, controlLocationY, controlSizeX, controlSizeY);

			// Each changed part copies only its own part of the new bounds into the control and
			// keeps the rest of the control's current bounds. The four updates touch different
			// parts, so their order does not matter.
			if (locationChanged2)
			{
				loadState.Control.Bounds = new Rectangle(loadState.Control.Bounds.Left, loadState.Bounds.Top, loadState.Control.Bounds.Width, loadState.Control.Bounds.Height);
			}
			if (locationChanged)
			{
				loadState.Control.Bounds = new Rectangle(loadState.Bounds.Left, loadState.Control.Bounds.Top, loadState.Control.Bounds.Width, loadState.Control.Bounds.Height);
			}
			if (heightChanged)
			{
				loadState.Control.Bounds = new Rectangle(loadState.Control.Bounds.Left, loadState.Control.Bounds.Top, loadState.Control.Bounds.Width, loadState.Bounds.Height);
			}
            if (widthChanged)
			{
				loadState.Control.Bounds = new Rectangle(loadState.Control.Bounds.Left, loadState.Control.Bounds.Top, loadState.Bounds.Width, loadState.Control.Bounds.Height);
			}

			// Hyperlinked
			if (includeHyperlink)
			{
				switch (control.Type)
				{
					case ReportControlType.Label:
						var editModeLinkParams = control.EditMode != ReportItemEditMode.None ? loadState.Control.LinkParams : null;
						BindLinkParams(definition, parentCanvas, ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentCanvas, control), control.Expression, control.Name, resolver, nameTable, allCanvasControlsDictionary, userContextForHyperlinksOnly, loadState.Control, urlResolver, timeZoneOffsetMinutes, expressionFunctions);
						if (editModeLinkParams != null)
						{
							loadState.Control.LinkParams = editModeLinkParams;
						}
						break;
					case ReportControlType.Image:
						BindLinkParams(definition, parentCanvas, ReportLinkProperties.GetLinkPropertiesFromControl(definition.Id, parentCanvas, control), control.Expression, control.Name, resolver, nameTable, allCanvasControlsDictionary, userContextForHyperlinksOnly, loadState.Control, urlResolver, timeZoneOffsetMinutes, expressionFunctions);
						break;
				}
			}
		}

		/// <summary>
		/// Parses a trimmed percentage into a fraction, so "25%" gives 0.25 and "50 %" gives 0.5,
		/// using the current culture. It returns -1 for null, for a string without a trailing "%",
		/// or for text that will not parse. Callers treat -1 as no value, so "-100%" is ignored
		/// like text that will not parse.
		/// </summary>
		public static double GetPercentageValue(string stringDimension)
		{
			double num = -1;
			if (stringDimension != null)
			{
				stringDimension = stringDimension.Trim();
				double num2;
				if (stringDimension != string.Empty && stringDimension.EndsWith("%") && double.TryParse(stringDimension.Substring(0, stringDimension.Length - 1), out num2))
				{
					num = num2 / 100.0;
				}
			}
			return num;
		}

		/// <summary>
		/// Unloading only hides the control and keeps it and its bound values.
		/// </summary>
		public static void Unload(ReportControlLoadState loadState)
		{
			loadState.Control.Visible = false;
		}
	}
}

/*
 * Builds and drives the panel tree that displays a report canvas, in a load phase, two binding
 * phases and a teardown. Load flattens the canvas's nested control definitions, creates one child
 * load state per definition in that flattened order, and nests each created control inside its
 * parent panel's control or the hidden root panel. Bind decides canvas visibility, binds child
 * controls in a precomputed evaluation order, then applies formula colours and dynamic
 * expressions. Bind_SetCanvasStyle applies static colours and link parameters and sizes and
 * positions the root panel from the children's bounds. Every phase indexes ChildLoadState by
 * position in the array GetAllControls returns, so canvas.Controls must keep the same shape from
 * Load through Unload.
 */
using DalneTor.Metadata;
using DalneTor.Utilities;
using FenlaNor.AMS.Expressions;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.ReportEngine.Rendering;
using FenlaNor.AMS.Reporting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenlaNor.AMS.ReportEngine
{
    public static class ReportCanvasAdapter
    {
        /// <summary>
        /// The root panel starts hidden and only Bind or Bind_SetCanvasStyle paths change its look;
        /// when parentControl is null the root is still built and returned, just unattached.
        /// </summary>
        public static ReportCanvasLoadState Load(ReportCanvas canvas, Panel parentControl, bool includeHyperlinks, IExpressionFunctions expressionFunctions)
        {
            Panel rootControl = canvas.LinkMode == ReportItemLinkMode.None ? new Panel() : new Panel();
            rootControl.Visible = false;

            if (parentControl != null)
            {
                parentControl.Controls.Add(rootControl);
            }

            // Top-level definitions have no entry in the parent map because the walk starts with a
            // null parent, so they fall through to the root panel below.
            var allControlDefinitions = GetAllControls(canvas.Controls);
            var allControlDefnParentsDictionary = GetControlToParent(canvas.Controls, null);
            var allControlsDictionary = new Dictionary<ReportControl, Control>();

            // The evaluation-order and dynamic-expression indexes built here are positions in
            // allControlDefinitions, which is why ChildLoadState is filled in exactly that order.
            var loadState = new ReportCanvasLoadState(
                rootControl, 
                canvas.GetControlIndexesInEvaluationOrder(expressionFunctions, allControlDefinitions), 
                canvas.GetDynamicExpressionControlIndexes(allControlDefinitions),
                canvas.CreateNameToControlDictionary() );

            loadState.ChildLoadState = new ReportControlLoadState[allControlDefinitions.Length];

            for(int i=0; i<allControlDefinitions.Length; i++)
            {
                var controlDefn = allControlDefinitions[i];
                
                loadState.ChildLoadState[i] = ReportControlAdapter.Load(controlDefn, loadState, includeHyperlinks);

                // Recorded before moving on so that children later in the flattened order can find
                // this control as their parent.
                allControlsDictionary[controlDefn] = loadState.ChildLoadState[i].Control;

                // Because GetAllControls lists a panel before its own children, a nested child's
                // parent control is already in allControlsDictionary when the child is reached;
                // the cast assumes that parent control is a Panel.
                if (allControlDefnParentsDictionary.TryGetValue(controlDefn, out ReportControl parent))
                {
                    if ( allControlsDictionary.TryGetValue(parent, out Control parentPanelControl))
                    {
                        ((Panel)parentPanelControl).Controls.Add(loadState.ChildLoadState[i].Control);
                    }
                }
                else if (loadState.Control != null)
                {
                    loadState.Control.Controls.Add(loadState.ChildLoadState[i].Control);
                }
            }
            
            return loadState;
        }


        /// <summary>
        /// Walks panels recursively and maps each nested definition to its immediate enclosing
        /// panel definition; only Panel-type definitions whose ControlDefinition is a
        /// ReportControl[] are descended. Example: top-level panel P holding A and panel Q, with Q
        /// holding B, gives {A→P, Q→P, B→Q} and no entry for P. If one definition instance appears
        /// twice, the last parent seen wins.
        /// </summary>
        public static Dictionary<ReportControl, ReportControl> GetControlToParent(ReportControl[] controls, ReportControl parent)
        {
            var d = new Dictionary<ReportControl, ReportControl>();

            foreach (var c in controls)
            {
                if (parent != null)
                {
                    d[c] = parent;
                }

                if( c.Type == ReportControlType.Panel)
                {
                    if(c.ControlDefinition is ReportControl[] childDefinition )
                    {
                        foreach(var item in GetControlToParent(childDefinition, c))
                        {
                            d[item.Key] = item.Value;
                        }
                    }
                }
            }

            return d;
        }


        /// <summary>
        /// Recursively get a flattened list of all given controls and their children.
        /// </summary>
        public static ReportControl[] GetAllControls(ReportControl[] controls)
        {
            // Order is pre-order: each panel comes before its own children, so the example P(A,
            // Q(B)) yields [P, A, Q, B]; Load, Bind, Bind_SetCanvasStyle and Unload all rely on
            // this order for indexing.
            var outputList = new List<ReportControl>();

            foreach (var subControl in controls)
            {
                outputList.Add( subControl );
                
                // Non-panel types, and panels whose ControlDefinition is not a ReportControl[],
                // are treated as leaves.
                if (subControl.Type == ReportControlType.Panel)
                {
                    if (subControl.ControlDefinition is ReportControl[] childDefinition)
                    {
                        outputList.AddRange( GetAllControls(childDefinition));
                    }
                }
            }

            return outputList.ToArray();
        }

        /// <summary>
        /// With no dynamic visibility expression, the constant flag decides first and a hidden
        /// canvas skips all binding. With a dynamic expression, every child is bound first and the
        /// expression is evaluated against nameTable only afterwards; a hidden result then skips
        /// the colour and dynamic-expression steps but the children stay bound.
        /// </summary>
        public static void Bind(ReportDefinition definition, ReportCanvas canvas, ReportCanvasLoadState loadState, IReportResolver resolver,
            UserContextRoleMember roleMember, UserContextRoleMember userContextForHyperlinksOnly, IUrlResolver urlResolver, ReportStoredFileCache storedFileCache,
            ReportExpressionNameTable nameTable, IReportChildCanvasDataSource childCanvasDataSource, IExpressionFunctions expressionFunctions, int timeZoneOffsetMinutes, Dictionary<string, int[]> paletteDictionary)
        {
            var visibleExpression = canvas.GetVisibleExpressionDynamic(expressionFunctions);

            if (visibleExpression == null)
            {
                bool visible = canvas.VisibleExpressionConstant;

                loadState.Control.Visible = visible;

                if(!visible)
                {
                    return;
                }
            }
            
            // Rebuilt here rather than stored; it must match the array Load used, since
            // evalIndexes and ChildLoadState positions point into it.
            var allControlDefinitions = GetAllControls(canvas.Controls);

            var evalIndexes = loadState.ControlIndexesInEvaluationOrder;

            for (int i = 0; i < evalIndexes.Length; i++)
            {
                var p = evalIndexes[i];

                ReportControlAdapter.Bind(definition, canvas, allControlDefinitions[p], loadState.ChildLoadState[p],
                    resolver, nameTable, roleMember, userContextForHyperlinksOnly, childCanvasDataSource, urlResolver, expressionFunctions, timeZoneOffsetMinutes, paletteDictionary,
                    loadState.AllControlsDictionary );
            }

            if (visibleExpression != null)
            {
                ExpressionValue result = ExpressionValue.Null;

                // Any evaluation exception is swallowed and leaves the result as Null, which the
                // rule below treats as visible.
                try
                {
                    result = visibleExpression.Evaluate(nameTable);
                }
                catch (Exception)
                {
                }

                var dbl = result.AsNullableDouble();

                // Only a result whose double value is exactly zero hides the canvas: 0 gives
                // hidden, while 1, -2.5 or a result with no double value give visible.
                bool visible = !dbl.HasValue || dbl.Value != 0;

                loadState.Control.Visible = visible;

                //Don't bind any more attributes if this control is set to be invisible.
                if (!visible)
                {
                    return;
                }
            }

            // Only formula-type colour expressions are bound here; when no expression is set,
            // Bind_SetCanvasStyle applies the static ARGB instead. BindColor returns a nullable
            // colour and the current colour is left alone when it has no value.
            if( canvas.BackColorExpression is ReportExpression bcex && bcex.Type == ReportExpressionType.Formula )
            {
                var backColor = ReportControl_SharedHelper.BindColor(null, canvas.BackColorArgb, canvas.BackColorExpression.GetFormulaExpression(expressionFunctions), nameTable);

                if (backColor.HasValue && loadState.Control != null)
                {
                    loadState.Control.BackColor = backColor.Value;
                }
            }

            if (canvas.BackColorHoverExpression is ReportExpression bchex && bchex.Type == ReportExpressionType.Formula )
            {
                var backColorHover = ReportControl_SharedHelper.BindColor(null, canvas.BackColorHoverArgb, canvas.BackColorHoverExpression.GetFormulaExpression(expressionFunctions), nameTable);

                if (backColorHover.HasValue)
                {
                    loadState.Control.BackColorHover = backColorHover.Value;
                }
            }

            // Dynamic expressions are bound last, after visibility and colours, and only when the
            // canvas was not hidden above; a null index array means no control needs this step.
            var dynamicEvalIndexes = loadState.DynamicExpressionControlIndexesInEvaluationOrder;

            if(dynamicEvalIndexes != null)
            {
                for (int i = 0; i < dynamicEvalIndexes.Length; i++)
                {
                    var p = dynamicEvalIndexes[i];

                    ReportControlAdapter.BindDynamicExpressions(definition, canvas, allControlDefinitions[p], loadState.ChildLoadState[p], resolver, nameTable,
                        roleMember, userContextForHyperlinksOnly, urlResolver, expressionFunctions, timeZoneOffsetMinutes, loadState.AllControlsDictionary);
                }
            }
        }

        /// <summary>
        /// Produces the canvas width and height through canvasX and canvasY and applies them to the
        /// root control. When definition.WidthRender is positive and both top and left are greater
        /// than -1, the root is placed absolutely at (left, top); otherwise it is positioned
        /// relatively and sized from the computed width.
        /// </summary>
        public static void Bind_SetCanvasStyle(ReportDefinition definition, ReportCanvas canvas, ReportCanvasLoadState loadState, IReportResolver resolver,
            ReportExpressionNameTable nameTable, UserContextRoleMember userContextForHyperlinksOnly, double top, double left, out ReportLoader.SizeResult canvasY, out ReportLoader.SizeResult canvasX,
            IUrlResolver urlResolver, int timeZoneOffsetMinutes, IExpressionFunctions expressionFunctions)
        {
            bool drawBorder = false;
            var control = loadState.Control;
            
            canvasX = new ReportLoader.SizeResult { Value = 0 };
            
            if (drawBorder)
            {
                control.BorderThickness = new Thickness(1);
                control.BorderStyle = BorderStyle.Solid;
                control.BorderColor = (unchecked((int)0xFF000000));
            }

            // Static colours apply only when no colour expression exists, and only if the alpha
            // byte (the top 8 bits of the ARGB int) is non-zero: 0x00FFFFFF is left untouched,
            // 0xFFFFFFFF is applied.
            if (canvas.BackColorExpression == null)
            {
                if ((canvas.BackColorArgb & unchecked((int)0xFF000000)) != 0)
                {
                    control.BackColor = canvas.BackColorArgb;
                }
            }

            if (canvas.BackColorHoverExpression == null)
            {
                if ((canvas.BackColorHoverArgb & unchecked((int)0xFF000000)) != 0)
                {
                    control.BackColorHover = canvas.BackColorHoverArgb;
                }
            }

            var linkProperties = ReportLinkProperties.GetLinkPropertiesFromCanvas(definition.Id, canvas);

            ReportControlAdapter.BindLinkParams(definition, canvas, linkProperties, null, canvas.Name,
                resolver, nameTable, loadState.AllControlsDictionary, userContextForHyperlinksOnly, control, urlResolver, timeZoneOffsetMinutes, expressionFunctions);

            control.Padding = new Thickness(0);
            
            double maxAbsoluteRight = 0;
            double maxAbsoluteBottom = 0;
            bool ySizeIsDynamic = false;
            bool xLocOrSizeIsDynamic = false;

            var allControlDefinitions = GetAllControls(canvas.Controls);

            // Only visible children contribute to the extents, and on each axis only those whose
            // placement on that axis is not proportional. Example: a visible child at Left 10,
            // Width 50 raises maxAbsoluteRight to at least 60. A location or size expression on
            // any child, visible or not, marks that axis as dynamic.
            for (int i = 0; i < allControlDefinitions.Length; i++)
            {
                // Index i into ChildLoadState matches allControlDefinitions[i] only because Load
                // filled it from the same flattened order.
                var controlDefinitionLoadData = loadState.ChildLoadState[i];

                Rectangle bounds = controlDefinitionLoadData.Bounds;

                if (controlDefinitionLoadData.Control.Visible)
                {
                    if (!controlDefinitionLoadData.Control.LayoutFlags.HasFlag(AbsoluteLayoutFlags.WidthProportional) && !controlDefinitionLoadData.Control.LayoutFlags.HasFlag(AbsoluteLayoutFlags.XProportional))
                    {
                        maxAbsoluteRight = Math.Max(maxAbsoluteRight, bounds.Left + bounds.Width);
                    }

                    if (!controlDefinitionLoadData.Control.LayoutFlags.HasFlag(AbsoluteLayoutFlags.HeightProportional) && !controlDefinitionLoadData.Control.LayoutFlags.HasFlag(AbsoluteLayoutFlags.YProportional))
                    {
                        maxAbsoluteBottom = Math.Max(maxAbsoluteBottom, bounds.Top + bounds.Height);
                    }
                }

                if ( allControlDefinitions[i].LocationYExpression != null || allControlDefinitions[i].SizeYExpression != null )
                {
                    ySizeIsDynamic = true;
                }

                if( allControlDefinitions[i].LocationXExpression != null || allControlDefinitions[i].SizeXExpression != null )
                {
                    xLocOrSizeIsDynamic = true;
                }
            }

            if (drawBorder)
            {
                maxAbsoluteRight += 2;
                maxAbsoluteBottom += 2;
            }

            ReportLoader.SizeResult initialSizeX = ReportLoader.GetSizeX(canvas, nameTable, expressionFunctions);
            ReportLoader.SizeResult initialSizeY = ReportLoader.GetSizeY(canvas, nameTable, expressionFunctions);
            
            // In the absolute case canvasX reports WidthRender. Otherwise, when the x axis is
            // dynamic and the initial size is not proportional, the canvas widens to cover its
            // rightmost child: initial 400 with maxAbsoluteRight 450 gives 450, while 300 keeps
            // 400. Proportional sizes are kept unchanged.
            if (definition.WidthRender > 0 && top > -1 && left > -1)
            {
                canvasX = new ReportLoader.SizeResult { Value = definition.WidthRender };
            }
            else
            {
                if (xLocOrSizeIsDynamic)
                {
                    if (initialSizeX.IsProportional)
                    {
                        canvasX = initialSizeX;
                    }
                    else
                    {
                        if (maxAbsoluteRight > initialSizeX.Value)
                        {
                            canvasX = new ReportLoader.SizeResult { Value = maxAbsoluteRight };
                        }
                        else
                        {
                            canvasX = initialSizeX;
                        }
                    }
                }
                else
                {
                    canvasX = initialSizeX;
                }
            }
            
            if (definition.WidthRender > 0 && top > -1 && left > -1)
            {
                control.Position = Position.Absolute;
                // The absolute bounds use the initial canvas sizes, not canvasX, so WidthRender
                // affects only the reported width here.
                control.Bounds = new Rectangle(left, top, initialSizeX.Value, initialSizeY.Value);

                if (initialSizeX.IsProportional)
                {
                    control.LayoutFlags |= AbsoluteLayoutFlags.WidthProportional;
                }

                if (initialSizeY.IsProportional)
                {
                    control.LayoutFlags |= AbsoluteLayoutFlags.HeightProportional;
                }
            }
            else
            {
                // Relative placement takes its width from canvasX and keeps any proportional flag
                // it carries.
                control.Position = Position.Relative;
                control.SetWidth(canvasX.Value);
                control.LayoutFlags = canvasX.IsProportional ? control.LayoutFlags | AbsoluteLayoutFlags.WidthProportional : control.LayoutFlags;
            }

            // Height follows the same widen-to-fit rule as width, using maxAbsoluteBottom, and is
            // applied below in both positioning modes.
            if (ySizeIsDynamic)
            {
                if (initialSizeY.IsProportional)
                {
                    canvasY = initialSizeY;
                }
                else
                {
                    if (maxAbsoluteBottom > initialSizeY.Value)
                    {
                        canvasY = new ReportLoader.SizeResult { Value = maxAbsoluteBottom };
                    }
                    else
                    {
                        canvasY = initialSizeY;
                    }
                }
            }
            else
            {
                canvasY = initialSizeY;
            }

            control.SetHeight(canvasY.Value);
            control.LayoutFlags = canvasY.IsProportional ? control.LayoutFlags | AbsoluteLayoutFlags.HeightProportional : control.LayoutFlags;
        }
        
        /// <summary>
        /// Unloads each child by the same flattened index used in Load, then hides the root; the
        /// controls are not removed from the tree here.
        /// </summary>
        public static void Unload(ReportCanvas canvas, ReportCanvasLoadState loadState)
        {
            var allControlDefinitions = GetAllControls(canvas.Controls);

            for (int i = 0; i < allControlDefinitions.Length; i++)
            {
                ReportControlAdapter.Unload( loadState.ChildLoadState[i] );
            }

            loadState.Control.Visible = false;
        }
    }
}

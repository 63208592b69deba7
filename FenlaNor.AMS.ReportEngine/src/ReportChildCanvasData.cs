/*
 * Supplies child-canvas data during rendering. ReportChildCanvasDataSource works as a factory: it
 * picks a canvas definition and wraps it in a ReportChildCanvasData. The wrapper carries the
 * shared resolver, user contexts, file cache, URL resolver, expression functions, time-zone offset
 * and palette. Each ReportChildCanvasData loads its canvas layout once in the constructor. After
 * that, every ResolveCurrentItemValues call binds the canvas into a new name table, and
 * ResolveCurrentItemLinkParams finds a control by name and resolves its link parameters. The item
 * index range passes through unchanged and is exposed read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Reporting;
using DalneTor.Core;
using FenlaNor.AMS.ReportEngine.Rendering;
using FenlaNor.AMS.Expressions;

namespace FenlaNor.AMS.ReportEngine
{
    internal sealed class ReportChildCanvasData : IReportChildCanvasData
    {
        private readonly ReportDefinition _reportDefinition;
        private readonly ReportCanvas _childCanvas;
        private readonly IReportResolver _resolver;
        private readonly int _itemIndexLo;
        private readonly int _itemIndexHi;
        private readonly UserContextRoleMember _roleMember;
        private readonly UserContextRoleMember _userContextForHyperlinksOnly;
        private readonly ReportStoredFileCache _storedFileCache;
        private readonly IUrlResolver _urlResolver;
        private readonly IExpressionFunctions _expressionFunctions;
        private readonly int _timeZoneOffsetMinutes;
        private readonly Dictionary<string, int[]> _paletteDictionary;
        /// <summary>
        /// Created once by ReportCanvasAdapter.Load in the constructor and reused by every later
        /// Bind call, so the layout is not loaded again per item.
        /// </summary>
        private readonly ReportCanvasLoadState _childCanvasLoadState;

        public ReportChildCanvasData(
            ReportDefinition reportDefinition,
            ReportCanvas childCanvas,
            IReportResolver resolver,
            int itemIndexLo,
            int itemIndexHi,
            UserContextRoleMember roleMember,
            UserContextRoleMember userContextForHyperlinksOnly,
            ReportStoredFileCache storedFileCache,
            IUrlResolver urlResolver,
            IExpressionFunctions expressionFunctions,
            int timeZoneOffsetMinutes,
            Dictionary<string, int[]> paletteDictionary
            )
        {
            _paletteDictionary = paletteDictionary;
            _timeZoneOffsetMinutes = timeZoneOffsetMinutes;
            _expressionFunctions = expressionFunctions;
            _urlResolver = urlResolver;
            _reportDefinition = reportDefinition;
            _childCanvas = childCanvas;
            _resolver = resolver;
            _itemIndexLo = itemIndexLo;
            _itemIndexHi = itemIndexHi;
            _roleMember = roleMember;
            _userContextForHyperlinksOnly = userContextForHyperlinksOnly;
            _storedFileCache = storedFileCache;

            Panel? parentPanel = null;

            // Loaded with no parent panel and without hyperlinks, so the child canvas is
            // laid out on its own.
            _childCanvasLoadState = ReportCanvasAdapter.Load(
                _childCanvas,
                parentPanel,
                includeHyperlinks: false,
                expressionFunctions
                );
        }

        public int ItemIndexLo
        {
            get { return _itemIndexLo; }
        }

        public int ItemIndexHi
        {
            get { return _itemIndexHi; }
        }

        public IReportResolver Resolver
        {
            get { return _resolver; }
        }

        /// <summary>
        /// Each call creates a new name table and fills it through ReportCanvasAdapter.Bind,
        /// reusing the stored load state. Null is passed as the parent data source, and the same
        /// palette and time-zone offset given to the constructor are passed on.
        /// </summary>
        public ReportExpressionNameTable ResolveCurrentItemValues()
        {
            var result = new ReportExpressionNameTable();

            IReportChildCanvasDataSource? parentDataSource = null;
            ReportCanvasAdapter.Bind(
                _reportDefinition,
                _childCanvas,
                _childCanvasLoadState,
                _resolver,
                _roleMember,
                _userContextForHyperlinksOnly,
                _urlResolver,
                _storedFileCache,
                nameTable: result,
                parentDataSource,
                _expressionFunctions,
                _timeZoneOffsetMinutes,
                _paletteDictionary
                );

            return result;
        }

        public ReportLinkParams? ResolveCurrentItemLinkParams(string controlName, IReportResolver resolver, ReportExpressionNameTable nameTable)
        {
            // Controls are matched by exact, case-sensitive name through ==. When two controls
            // share a name, FirstOrDefault picks the first one.
            var allControls = ReportCanvasAdapter.GetAllControls(_childCanvas.Controls);

            ReportLinkParams? result = null;

            var controlDef = allControls.FirstOrDefault(x => x.Name == controlName);

            if (controlDef is not null)
            {
                // A control in LinkedControl mode takes its link from another control. Its
                // expression is evaluated against nameTable, and the result replaces controlDef,
                // so a control whose expression resolves to "Table2" returns Table2's link
                // parameters. Only one hop is followed: the target's own link mode is not checked
                // again.
                if (controlDef.LinkMode == ReportItemLinkMode.LinkedControl)
                {
                    if (controlDef.LinkedControlExpression is not null)
                    {
                        var linkedControlName = ReportControl_SharedHelper.ResolveString(controlDef.LinkedControlExpression, _resolver, nameTable, _expressionFunctions);
                        // An empty or null resolved name keeps the original control. A non-empty
                        // name that matches no control makes controlDef null, and the method then
                        // returns null.
                        if (!string.IsNullOrEmpty(linkedControlName))
                        {
                            controlDef = allControls.FirstOrDefault(x => x.Name == linkedControlName);
                        }
                    }
                }
            }


            if (controlDef != null)
            {
                // Only the date part is kept, taken after ConvertUtcToLocal applies
                // _timeZoneOffsetMinutes, and it is passed on as today's date for resolving the
                // link.
                var todayAsDate = ReportControl_SharedHelper.ConvertUtcToLocal(DateTime.UtcNow, _timeZoneOffsetMinutes).Date;
                result = ReportControl_Shared.GetResolvedItemLinkParams(_childCanvas, controlDef, _resolver, todayAsDate, _reportDefinition);
            }

            return result;
        }
    }

    /// <summary>
    /// Holds the same shared rendering settings as ReportChildCanvasData, minus any canvas, and
    /// hands them to each child canvas it prepares.
    /// </summary>
    internal sealed class ReportChildCanvasDataSource : IReportChildCanvasDataSource
    {
        private readonly ReportDefinition _reportDefinition;
        private readonly IReportResolver _resolver;
        private readonly int _itemIndexLo;
        private readonly int _itemIndexHi;
        private readonly UserContextRoleMember _roleMember;
        private readonly UserContextRoleMember _userContextForHyperlinksOnly;
        private readonly ReportStoredFileCache _storedFileCache;
        private readonly IUrlResolver _urlResolver;
        private readonly IExpressionFunctions _expressionFunctions;
        private readonly int _timeZoneOffsetMinutes;
        private readonly Dictionary<string, int[]> _paletteDictionary;

        public ReportChildCanvasDataSource(ReportDefinition reportDefinition, IReportResolver resolver, int itemIndexLo, int itemIndexHi, UserContextRoleMember roleMember, UserContextRoleMember userContextForHyperlinksOnly, ReportStoredFileCache storedFileCache, IUrlResolver urlResolver, IExpressionFunctions expressionFunctions, int timeZoneOffsetMinutes, Dictionary<string, int[]> paletteDictionary)
        {
            _paletteDictionary = paletteDictionary;
            _timeZoneOffsetMinutes = timeZoneOffsetMinutes;
            _expressionFunctions = expressionFunctions;
            _urlResolver = urlResolver;

            _reportDefinition = reportDefinition;
            _resolver = resolver;
            _itemIndexLo = itemIndexLo;
            _itemIndexHi = itemIndexHi;
            _roleMember = roleMember;
            _userContextForHyperlinksOnly = userContextForHyperlinksOnly;
            _storedFileCache = storedFileCache;
        }

        /// <summary>
        /// Table inner body and header canvases are found by canvasName. Every other type is found
        /// by its canvas type alone, and canvasName is ignored.
        /// </summary>
        public IReportChildCanvasData PrepareChildCanvasData(ReportCanvasType canvasType, string canvasName)
        {
            ReportCanvas canvasDef;

            switch (canvasType)
            {
                case ReportCanvasType.TableInnerBody:
                case ReportCanvasType.TableInnerHeader:
                    canvasDef = _reportDefinition.GetCanvasByName(canvasName);
                    break;
                default:
                    canvasDef = _reportDefinition.GetCanvasByType(canvasType);
                    break;
            }

            // Each call builds a new ReportChildCanvasData, whose constructor runs
            // ReportCanvasAdapter.Load again, so the load is repeated on every call rather than
            // cached here.
            return new ReportChildCanvasData(_reportDefinition, canvasDef, _resolver, _itemIndexLo, _itemIndexHi, _roleMember, _userContextForHyperlinksOnly, _storedFileCache, _urlResolver, _expressionFunctions, _timeZoneOffsetMinutes, _paletteDictionary);

        }
    }
}

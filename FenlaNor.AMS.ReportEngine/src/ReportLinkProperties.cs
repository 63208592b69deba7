/*
 * Holds the settings of a drill-down link, taken either from a canvas or from a control. Every
 * property starts with a default: FP.UnknownId for ids, empty strings, None or Inherit modes and
 * empty lists. Each factory overwrites only the properties its source supplies. GetContext then
 * copies a small subset into a ReportControl_Shared.ReportLinkContext.
 */
namespace FenlaNor.AMS.ReportEngine
{
    using DalneTor.Core;
    using FenlaNor.AMS.Metadata;
    using FenlaNor.AMS.Reporting;
    using System;
    using System.Collections.Generic;

    public sealed class ReportLinkProperties
    {
        /// <summary>
        /// Both factories overwrite this with the parent layout id they are given.
        /// </summary>
        public int SourceReportLayoutId { get; set; } = FP.UnknownId;
        public ReportCanvasType SourceReportCanvasType { get; set; } = ReportCanvasType.None_;
        /// <summary>
        /// The factories coalesce null canvas and control names to an empty string, so these names
        /// are never null after a factory call.
        /// </summary>
        public string SourceReportCanvasName { get; set; } = "";
        public string SourceReportControlName { get; set; } = "";
        public int ReportLayoutLinkId { get; set; } = FP.UnknownId;
        public int AssessmentLayoutLinkId { get; set; } = FP.UnknownId;
        public int PersonSessionLayoutLinkId { get; set; } = FP.UnknownId;
        public ReportItemLinkMode LinkMode { get; set; } = ReportItemLinkMode.None;
        public AssessmentDefaultShowMode ReportLayoutLinkShowMode { get; set; } = AssessmentDefaultShowMode.Athletes;
        public CurrentGroupMembersOnly ReportLayoutLinkCurrentGroupMembersOnly { get; set; } = CurrentGroupMembersOnly.Inherit;
        public CurrentGroupMembersOnly ReportLayoutLinkIncludeSubGroupMembers { get; set; } = CurrentGroupMembersOnly.Inherit;
        public CurrentGroupMembersOnly ReportLayoutLinkIncludeSubGroups { get; set; } = CurrentGroupMembersOnly.Inherit;
        public string ReportLayoutLinkSortByControlName { get; set; } = "";
        public ReportDateStyle AssessmentLayoutLinkDateStyle { get; set; } = ReportDateStyle.DaysBeforeDateNow;
        public string AssessmentLayoutLinkDateKey { get; set; } = "";
        public string ReportLayoutLinkDateStartValue { get; set; } = "";
        public string ReportLayoutLinkDateEndValue { get; set; } = "";
        public string ReportLayoutLinkDateStartKey { get; set; } = "";
        public string ReportLayoutLinkDateEndKey { get; set; } = "";
        /// <summary>
        /// Both factories replace these lists with the ones from their source.
        /// </summary>
        public List<LinkCondition> FormulaConditionByBreakdownType { get; set; } = new List<LinkCondition>();
        public int ConversationLayoutId { get; set; } = FP.UnknownId;
        public int PersonLayoutId { get; set; } = FP.UnknownId;
        public List<LinkFilter> Filters { get; set; } = new List<LinkFilter>();
        public List<EnvironmentVariable> EnvironmentData { get; set; } = new List<EnvironmentVariable>();
        /// <summary>
        /// Only GetLinkPropertiesFromControl sets this, and only when the control has LinkParams.
        /// Otherwise it stays an empty string.
        /// </summary>
        public string LinkParamsStringValue { get; set; } = "";
        /// <summary>
        /// The properties from here on have no initialiser, so they start at 0, false, null or the
        /// enum's zero value.
        /// </summary>
        public int ReportLayoutLinkDateEndOffset { get; set; }
        public bool ReportLayoutLinkSortByControlNameAscending { get; set; }
        public string LinkedControlExpression { get; set; }
        public ReportDateStyle ReportLayoutLinkDateStartStyle { get; set; }
        public ReportDateStyle ReportLayoutLinkDateEndStyle { get; set; }
        public string LinkPerson { get; set; }

        /// <summary>
        /// Builds a new context on each call, copying only these five properties. A context built
        /// from a canvas-made instance has a null LinkPerson, because the canvas factory never sets
        /// it.
        /// </summary>
        public ReportControl_Shared.ReportLinkContext GetContext()
        {
            return new ReportControl_Shared.ReportLinkContext
            {
                AssessmentLayoutLinkDateKey = AssessmentLayoutLinkDateKey,
                AssessmentLayoutLinkDateStyle = AssessmentLayoutLinkDateStyle,
                AssessmentLayoutLinkId = AssessmentLayoutLinkId,
                ReportLayoutLinkDateEndOffset = ReportLayoutLinkDateEndOffset,
                LinkPerson = LinkPerson
            };
        }

        /// <summary>
        /// Called by various control resolvers when a drill-down occurs to determine where to go and what to display on the linked page.
        /// Also used to generate the name of the link file and the cached data; all objects driven by this link are also used as a dependency for caching of the
        /// source report and control pair.
        /// </summary>
        /// <param name="parentReportLayoutId">Report Layout that sent the link.</param>
        /// <param name="canvas">Canvas that sent the link.</param>
        /// <returns></returns>
        public static ReportLinkProperties GetLinkPropertiesFromCanvas(int parentReportLayoutId, ReportCanvas canvas)
        {
            // The canvas factory never sets SourceReportControlName, PersonSessionLayoutLinkId,
            // LinkParamsStringValue, Filters, LinkPerson or PersonLayoutId, so those keep their
            // defaults.
            var output = new ReportLinkProperties();

            output.SourceReportLayoutId = parentReportLayoutId;
            output.SourceReportCanvasType = canvas.Type;
            output.SourceReportCanvasName = canvas.Name ?? "";

            // Unlike the canvas name, this value is copied without coalescing, so it takes
            // whatever the canvas holds in place of the empty-string default.
            output.AssessmentLayoutLinkDateKey = canvas.AssessmentLayoutLinkDateKey;
            output.AssessmentLayoutLinkDateStyle = canvas.AssessmentLayoutLinkDateStyle;
            output.AssessmentLayoutLinkId = canvas.AssessmentLayoutLinkId;
            // Only the formula text is kept. A canvas without a linked expression yields an empty
            // string.
            output.LinkedControlExpression = canvas.LinkedControlExpression == null ? "" : canvas.LinkedControlExpression.FormulaString;

            output.LinkMode = canvas.LinkMode;
            output.ReportLayoutLinkCurrentGroupMembersOnly = canvas.ReportLayoutLinkCurrentGroupMembersOnly;
            output.ReportLayoutLinkIncludeSubGroupMembers = canvas.ReportLayoutLinkIncludeSubGroupMembers;
            output.ReportLayoutLinkIncludeSubGroups = canvas.ReportLayoutLinkIncludeSubGroups;
            output.ReportLayoutLinkDateEndKey = canvas.ReportLayoutLinkDateEndKey;
            output.ReportLayoutLinkDateEndOffset = canvas.ReportLayoutLinkDateEndOffset;
            output.ReportLayoutLinkDateEndStyle = canvas.ReportLayoutLinkDateEndStyle;
            output.ReportLayoutLinkDateEndValue = canvas.ReportLayoutLinkDateEndValue;
            output.ReportLayoutLinkDateStartKey = canvas.ReportLayoutLinkDateStartKey;
            output.ReportLayoutLinkDateStartStyle = canvas.ReportLayoutLinkDateStartStyle;
            output.ReportLayoutLinkDateStartValue = canvas.ReportLayoutLinkDateStartValue;
            output.ReportLayoutLinkId = canvas.ReportLayoutLinkId;
            output.ReportLayoutLinkShowMode = canvas.ReportLayoutLinkShowMode;
            output.ReportLayoutLinkSortByControlName = canvas.ReportLayoutLinkSortByControlName;
            output.ReportLayoutLinkSortByControlNameAscending = canvas.ReportLayoutLinkSortByControlNameAscending;
            output.FormulaConditionByBreakdownType = canvas.FormulaConditionByBreakdownType;
            output.EnvironmentData = canvas.EnvironmentData;
            output.ConversationLayoutId = canvas.ConversationLayoutId;

            return output;
        }

        /// <summary>
        /// Called by various control resolvers when a drill-down occurs to determine where to go and what to display on the linked page.
        /// Also used to generate the name of the link file and the cached data; all objects driven by this link are also used as a dependency for caching of the
        /// source report and control pair.
        /// </summary>
        /// <param name="parentReportLayoutId">Report Layout that sent the link.</param>
        /// <param name="parentCanvas"></param>
        /// <param name="control">Control that sent the link.</param>
        /// <returns></returns>
        public static ReportLinkProperties GetLinkPropertiesFromControl(int parentReportLayoutId, ReportCanvas parentCanvas, ReportControl control)
        {
            // The parent canvas supplies only the source canvas type and name. Every other setting
            // comes from the control.
            var output = new ReportLinkProperties();

            output.SourceReportLayoutId = parentReportLayoutId;
            output.SourceReportCanvasType = parentCanvas.Type;
            output.SourceReportCanvasName = parentCanvas.Name ?? "";
            output.SourceReportControlName = control.Name ?? "";
            output.AssessmentLayoutLinkDateKey = control.AssessmentLayoutLinkDateKey;
            output.AssessmentLayoutLinkDateStyle = control.AssessmentLayoutLinkDateStyle;
            output.AssessmentLayoutLinkId = control.AssessmentLayoutLinkId;
            output.PersonSessionLayoutLinkId = control.PersonSessionLayoutLinkId;
            // Only the literal string of LinkParams is read. When LinkParams is null, the default
            // empty string remains.
            if (control.LinkParams != null)
            {
                output.LinkParamsStringValue = control.LinkParams.LiteralStringValue;
            }
            output.LinkedControlExpression = control.LinkedControlExpression == null ? "" : control.LinkedControlExpression.FormulaString;
            output.LinkMode = control.LinkMode;
            // Filters are set only from a control, which is why canvas-made instances keep an
            // empty filter list.
            output.Filters = control.Filters;
            output.ReportLayoutLinkCurrentGroupMembersOnly = control.ReportLayoutLinkCurrentGroupMembersOnly;
            output.ReportLayoutLinkIncludeSubGroupMembers = control.ReportLayoutLinkIncludeSubGroupMembers;
            output.ReportLayoutLinkIncludeSubGroups = control.ReportLayoutLinkIncludeSubGroups;
            output.ReportLayoutLinkDateEndKey = control.ReportLayoutLinkDateEndKey;
            output.LinkPerson = control.LinkPerson;
            output.ReportLayoutLinkDateEndOffset = control.ReportLayoutLinkDateEndOffset;
            output.ReportLayoutLinkDateEndStyle = control.ReportLayoutLinkDateEndStyle;
            output.ReportLayoutLinkDateEndValue = control.ReportLayoutLinkDateEndValue;
            output.ReportLayoutLinkDateStartKey = control.ReportLayoutLinkDateStartKey;
            output.ReportLayoutLinkDateStartStyle = control.ReportLayoutLinkDateStartStyle;
            output.ReportLayoutLinkDateStartValue = control.ReportLayoutLinkDateStartValue;
            output.ReportLayoutLinkId = control.ReportLayoutLinkId;
            output.ReportLayoutLinkShowMode = control.ReportLayoutLinkShowMode;
            output.ReportLayoutLinkSortByControlName = control.ReportLayoutLinkSortByControlName;
            output.ReportLayoutLinkSortByControlNameAscending = control.ReportLayoutLinkSortByControlNameAscending;
            output.FormulaConditionByBreakdownType = control.FormulaConditionByBreakdownType;
            output.EnvironmentData = control.EnvironmentData;
            output.ConversationLayoutId = control.ConversationLayoutId;
            // The control's PersonLayoutLinkId maps to PersonLayoutId here.
            output.PersonLayoutId = control.PersonLayoutLinkId;

            return output;
        }
    }
}

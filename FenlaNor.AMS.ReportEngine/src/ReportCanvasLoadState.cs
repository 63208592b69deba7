namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.ReportEngine.Rendering;
    using System.Collections.Generic;

    /// <summary>
    /// State shared by all controls within the same canvas.
    /// Computed at the end of <see cref="ReportLayoutLoadState.BeginLoadChild"/> immediately after tiled/filtered data sources have been resolved (if applicable).
    /// </summary>
    public sealed class ReportCanvasLoadState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportCanvasLoadState"/> class.
        /// </summary>
        /// <param name="control">The backing panel control representing the canvas.</param>
        /// <param name="controlIndexesInEvaluationOrder">Child controls, as indexes in <see cref="ReportLayoutLoadState.Control.Children"/> (including <see cref="Panel.SpacerControl"/>, if present), reordered such that controls which are referenced by others (directly or indirectly) are earlier.</param>
        /// <param name="dynamicExpressionControlIndexesInEvaluationOrder">Indexes within the above with dynamic expressions.</param>
        /// <param name="allControlsDictionary">Due to the fact that the underlying control metadata may be loaded from cache independent of metadata for controls referenced by expressions, this dictionary is used to look up the latest metadata for all referenced controls rather than relying on the <b>Control</b> object references which may potentially be outdated.</param>
        public ReportCanvasLoadState(Panel control, int[] controlIndexesInEvaluationOrder, int[] dynamicExpressionControlIndexesInEvaluationOrder, Dictionary<string, ReportControl> allControlsDictionary)
        {
            // The arrays and the dictionary are stored by reference and not copied.
            _control = control;
            _controlIndexesInEvaluationOrder = controlIndexesInEvaluationOrder;
            _dynamicExpressionControlIndexesInEvaluationOrder = dynamicExpressionControlIndexesInEvaluationOrder;
            _allControlsDictionary = allControlsDictionary;
        }

        /// <summary>
        /// The backing panel control representing the canvas.
        /// </summary>
        public Panel Control { get { return _control; } }
        private readonly Panel _control;

        /// <summary>
        /// Child controls, as indexes in <see cref="ReportLayoutLoadState.Control"/>.<see cref="Panel.Children"/> (including <see cref="Panel.SpacerControl"/>, if present),
        /// reordered such that controls which are referenced by others (directly or indirectly) appear first.
        /// </summary>
        public int[] ControlIndexesInEvaluationOrder { get { return _controlIndexesInEvaluationOrder; } }
        private readonly int[] _controlIndexesInEvaluationOrder;

        /// <summary>
        /// Indexes within <see cref="ControlIndexesInEvaluationOrder"/> with dynamic expressions. 
        /// </summary>
        public int[] DynamicExpressionControlIndexesInEvaluationOrder { get { return _dynamicExpressionControlIndexesInEvaluationOrder; } }
        private readonly int[] _dynamicExpressionControlIndexesInEvaluationOrder;

        /// <summary>
        /// A dictionary containing metadata for all controls within the latest metadata set.
        /// <para>Due to the fact that the underlying control metadata may be loaded from cache independent of metadata for controls referenced
        /// by expressions, this dictionary is used to look up the latest metadata for all referenced controls rather than relying on the
        /// <b>Control</b> object references which may potentially be outdated.</para>
        /// </summary>
        public Dictionary<string, ReportControl> AllControlsDictionary { get { return _allControlsDictionary; } }
        private readonly Dictionary<string, ReportControl> _allControlsDictionary;

        /// <summary>
        /// Load states of all controls within the canvas, as indexed by <see cref="ControlIndexesInEvaluationOrder"/>. <b>null</b> if not available.
        /// </summary>
        public ReportControlLoadState[] ChildLoadState { get { return _childLoadState; } set { _childLoadState = value; } }
        /// <summary>
        /// Only this member can be set after construction; it stays null until load states are
        /// assigned.
        /// </summary>
        private ReportControlLoadState[] _childLoadState;
    }
}

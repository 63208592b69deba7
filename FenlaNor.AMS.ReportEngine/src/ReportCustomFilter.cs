namespace FenlaNor.AMS.ReportEngine
{
    using FenlaNor.AMS.Reporting;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a custom filter, defined by selection type and a set of filter flags.
    /// </summary>
    public sealed class ReportCustomFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportCustomFilter"/> class.
        /// </summary>
        /// <param name="breakdownSelection">The breakdown selection.</param>
        /// <param name="items">The items to display in the picker.</param>
        /// <param name="selectedValues">The selected values.</param>
        public ReportCustomFilter(ReportBreakdownSelection breakdownSelection, IList<ReportCustomFilterItem> items, IList<int> selectedValues)
        {
            // The lists are stored as given, not copied, so changes the caller makes to them later
            // show up here; null is accepted.
            Selection = breakdownSelection;
            Items = items;
            // Nothing checks that the selected values appear among the item values, so a value
            // with no matching item passes through.
            SelectedValues = selectedValues;
        }

        /// <summary>
        /// Gets or sets the breakdown selection.
        /// </summary>
        /// <value>
        /// The breakdown selection.
        /// </value>
        public ReportBreakdownSelection Selection { get; set; }

        /// <summary>
        /// Gets or sets the items to display in the picker.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public IList<ReportCustomFilterItem> Items { get; set; }

        /// <summary>
        /// Gets or sets the selected values.
        /// </summary>
        /// <value>
        /// The selected values.
        /// </value>
        public IList<int> SelectedValues { get; set; }
    }
}

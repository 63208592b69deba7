namespace FenlaNor.AMS.ReportEngine
{
    /// <summary>
    /// Represents an item in a custom filter.
    /// </summary>
    public sealed class ReportCustomFilterItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportCustomFilterItem"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="value">The value.</param>
        public ReportCustomFilterItem(string text, int value)
        {
            // Text is stored as given and may be null.
            Text = text;
            // Value is what a selected entry in ReportCustomFilter.SelectedValues refers to.
            Value = value;
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public int Value { get; set; }
    }
}

namespace FenlaNor.AMS.App
{
    using FenlaNor.AMS.Metadata;

    /// <summary>
    /// The layout field test field.
    /// </summary>
    public class LayoutFieldTestField
    {
        /// <summary>
        /// Gets or sets the layout field.
        /// </summary>
        public LayoutField LayoutField { get; set; }

        /// <summary>
        /// Gets or sets the assessment field.
        /// </summary>
        public AssessmentField AssessmentField { get; set; }
    }
}

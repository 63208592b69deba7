namespace FenlaNor.AMS.App
{
    using System.Collections.Generic;

    using FenlaNor.AMS.Metadata;

    /// <summary>
    /// The assessment row.
    /// </summary>
    public class AssessmentRow
    {
        /// <summary>
        /// Gets or sets the assessment.
        /// </summary>
        public Assessment Assessment { get; set; }

        /// <summary>
        /// Gets or sets the persons.
        /// </summary>
        public List<AssessmentFieldPerson> Persons { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssessmentRow"/> class.
        /// </summary>
        public AssessmentRow()
        {
            // Starts empty so a row built with the object initializer alone still has a usable
            // Persons list.
            this.Persons = new List<AssessmentFieldPerson>();
        }
    }
}

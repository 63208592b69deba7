/*
 * Carries what a save of assessments produced: the new assessments, the assessments they replace
 * along with the replaced fields and field persons, and any stored files and person folders. The
 * two constructors cover a batch result built up step by step and a single-assessment result.
 */
namespace FenlaNor.AMS.App
{
    using System.Collections.Generic;

    using FenlaNor.AMS.Metadata;

    /// <summary>
    /// The save assessment result.
    /// </summary>
    public class SaveAssessmentResult
    {
        public IList<Assessment> NewAssessments { get; set; }
        public IList<StoredFile> StoredFiles { get; set; }
        public IList<Assessment> OldAssessments { get; set; }
        public IList<AssessmentField> OldAssessmentFields { get; set; }
        public IList<AssessmentFieldPerson> OldAssessmentFieldPersons { get; set; }
        public IList<PersonFolder> Folders { get; set; }


        /// <summary>
        /// Starts with every list empty and non-null, so callers can add items to a batch without
        /// null checks.
        /// </summary>
        public SaveAssessmentResult()
        {
            this.Folders = new List<PersonFolder>();

            this.NewAssessments = new List<Assessment>();

            this.StoredFiles = new List<StoredFile>();

            this.OldAssessments = new List<Assessment>();

            this.OldAssessmentFields = new List<AssessmentField>();

            this.OldAssessmentFieldPersons = new List<AssessmentFieldPerson>();
        }

        /// <summary>
        /// Wraps the single new and old assessment in one-element lists, so a null argument becomes
        /// one null item. The two field lists are assigned as passed rather than copied, so a null
        /// argument leaves that property null.
        /// </summary>
        public SaveAssessmentResult(
            Assessment newAssessment,
            Assessment oldAssessment,
            IList<AssessmentField> oldAssessmentFields,
            IList<AssessmentFieldPerson> oldAssessmentFieldPersons)
        {
            this.Folders = new List<PersonFolder>();

            this.StoredFiles = new List<StoredFile>();

            this.OldAssessments = new List<Assessment> { oldAssessment };

            this.OldAssessmentFields = oldAssessmentFields;

            this.OldAssessmentFieldPersons = oldAssessmentFieldPersons;

            this.NewAssessments = new List<Assessment> { newAssessment };
        }
    }
}

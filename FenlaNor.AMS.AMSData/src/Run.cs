using DalneTor.Core;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// This is the abstracted database entity class of Run table
    /// in the GameAnalysis Data Model.
    /// </summary>
    public sealed class Run
    {
        public int RunId { get; set; }
        public string Description { get; set; }
        public Run()
        {
            // The default constructor sets RunId to 28, not 0.
            this.RunId = FP.UnknownId;
            this.Description = string.Empty;
        }
        /// <summary>
        /// The second parameter becomes RunId.
        /// </summary>
        public Run(string description, int howOutId)
        {
            this.RunId = howOutId;
            this.Description = description;
        }
    }
}

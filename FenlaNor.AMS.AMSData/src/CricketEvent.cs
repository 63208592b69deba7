using DalneTor.Core;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// This is the abstracted database entity class of CricketEvent table
    /// in the GameAnalysis Data Model.
    /// </summary>
    public sealed class CricketEvent
    {
        public int CricketEventId { get; set; }
        public string Description { get; set; }
        public CricketEvent()
        {
            // The default constructor sets the id to 28, not 0.
            this.CricketEventId = FP.UnknownId;
            this.Description = string.Empty;
        }
        /// <summary>
        /// The second parameter becomes CricketEventId.
        /// </summary>
        public CricketEvent(string description, int howOutId)
        {
            this.CricketEventId = howOutId;
            this.Description = description;
        }
    }
}

using DalneTor.Core;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// This is the abstracted database entity class of LateralityHand table
    /// in the GameAnalysis Data Model.
    /// </summary>
    public sealed class LateralityHand
    {
        public int LateralityHandId { get; set; }
        public string Description { get; set; }
        public LateralityHand()
        {
            // The default constructor sets the id to 28, not 0.
            this.LateralityHandId = FP.UnknownId;
            this.Description = string.Empty;
        }
        /// <summary>
        /// The second parameter becomes LateralityHandId.
        /// </summary>
        public LateralityHand(string description, int lateralityId)
        {
            this.LateralityHandId = lateralityId;
            this.Description = description;
        }
    }
}

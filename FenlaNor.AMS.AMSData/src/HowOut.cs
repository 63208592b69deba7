using DalneTor.Core;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// This is the abstracted database entity class of HowOut table
    /// in the GameAnalysis Data Model.
    /// </summary>
    public sealed class HowOut
    {
        public int HowOutId { get; set; }
        public string Description { get; set; }
        public HowOut()
        {
            // The default constructor sets the id to 28, not 0.
            this.HowOutId = FP.UnknownId;
            this.Description = string.Empty;
        }
        public HowOut(string description, int howOutId)
        {
            this.HowOutId = howOutId;
            this.Description = description;
        }
    }
}

using DalneTor.Core;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// This is the abstracted database entity class of BowlerStyle table
    /// in the GameAnalysis Data Model.
    /// </summary>
    public sealed class BowlerStyle
    {
        public int BowlerStyleId { get; set; }
        public string Description { get; set; }
        public BowlerStyle()
        {
            // The default constructor sets the id to 28, not 0.
            this.BowlerStyleId = FP.UnknownId;
            this.Description = string.Empty;
        }
        public BowlerStyle(string description, int bowlerStyleId)
        {
            this.BowlerStyleId = bowlerStyleId;
            this.Description = description;
        }
    }
}

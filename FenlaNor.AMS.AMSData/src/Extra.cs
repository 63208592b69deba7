using DalneTor.Core;

namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// This is the abstracted database entity class of Extra table
    /// in the GameAnalysis Data Model.
    /// </summary>
    public sealed class Extra
    {
        public int ExtraId { get; set; }
        public string Description { get; set; }
        public Extra()
        {
            // The default constructor sets ExtraId to 28, not 0.
            this.ExtraId = FP.UnknownId;
            this.Description = string.Empty;
        }
        /// <summary>
        /// The second parameter becomes ExtraId.
        /// </summary>
        public Extra(string description, int howOutId)
        {
            this.ExtraId = howOutId;
            this.Description = description;
        }
    }
}

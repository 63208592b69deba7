/*
 * Holds one person's injury details as plain settable properties.
 */
using DalneTor.Core;

namespace FenlaNor.AMS.Metadata
{
    public sealed class InjuryInfo
    {
        public int PersonId { get; set; }
        public int MedicalEventId { get; set; }
        public string QueryStringValue { get; set; }
        public string InjuryText { get; set; }
        public string InjuryAbbreviation { get; set; }
        public string InjuryDescription { get; set; }

        /// <summary>
        /// Sets both ids to FP.UnknownId and every string to empty, so no property is null after
        /// construction.
        /// </summary>
        public InjuryInfo()
        {
            PersonId = FP.UnknownId;
            MedicalEventId = FP.UnknownId;
            QueryStringValue = string.Empty;
            InjuryText = string.Empty;
            InjuryAbbreviation = string.Empty;
            InjuryDescription = string.Empty;
        }
    }
}

/*
 * Holds an extended injury record: ids, raw dates, their formatted text and the injury's
 * descriptive text.
 */
using System;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// There is no constructor, so the strings start as null and the DateTime properties start at
    /// DateTime.MinValue until they are set.
    /// </summary>
    public sealed class InjuryInfoExtended
    {
        public int MedicalEventId { get; set; }
        public int PersonId { get; set; }
        public DateTime InjuryDateTime { get; set; }
        public int InjuryCodeId { get; set; }
        public int InjuryLateralityId { get; set; }
        public DateTime DateCombined { get; set; }
        public string DateFormatted { get; set; }
        public string InjuryText { get; set; }
        public string InjuryAbbreviation { get; set; }
        public string InjuryDescription { get; set; }
        public string QueryStringValue { get; set; }
        public DateTime DateToPlaying { get; set; }
        public DateTime DateToTraining { get; set; }
        public string DateToPlayingFormatted { get; set; }
        public string DateToTrainingFormatted { get; set; }
    }
}

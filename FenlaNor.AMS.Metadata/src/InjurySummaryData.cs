/*
 * Collects summary output for injuries: one overall status, a flag, and separate lists of display
 * texts, statuses, restriction dates and per-field restriction maps keyed by int.
 */
using System;
using System.Collections.Generic;

namespace FenlaNor.AMS.Metadata
{
    /// <summary>
    /// Every list property has a public setter, so a caller can replace a list or set it to null
    /// after construction.
    /// </summary>
    public sealed class InjurySummaryData
    {
        public InjuryStatus OutputStatus { get; set; }
        public bool ItemsWithHeld { get; set; }
        public List<string> InjuryCodeText { get; set; }
        public List<string> InjuryCodeCategory1Text { get; set; }
        public List<string> InjuryCodeCategory2Text { get; set; }
        public List<string> InjuryCodeCategory3Text { get; set; }
        public List<string> InjurySideText { get; set; }
        public List<string> InjuryDateText { get; set; }
        public List<string> TrainingDateText { get; set; }
        public List<string> TrainingRestrictionsText { get; set; }
        public List<string> RehabTrainingManagementPlanText { get; set; }
        public List<string> PlanText { get; set; }
        public List<string> ReturnToPlayDateText { get; set; }
        public List<InjuryStatus> InjuryOutputStatus { get; set; }
        public List<DateTime> CurrentRestrictionDateUpdated { get; set; }
        public List<Dictionary<int, InjuryStatus>> CurrentRestrictionFieldStatus { get; set; }
        public List<Dictionary<int, string>> CurrentRestrictionFieldStatusTexts { get; set; }

        /// <summary>
        /// Starts every list empty so callers can Add to it right away. OutputStatus keeps its enum
        /// default and ItemsWithHeld starts false, because the constructor does not set them.
        /// </summary>
        public InjurySummaryData()
        {
            this.InjuryCodeText = new List<string>();
            this.InjuryCodeCategory1Text = new List<string>();
            this.InjuryCodeCategory2Text = new List<string>();
            this.InjuryCodeCategory3Text = new List<string>();
            this.InjurySideText = new List<string>();
            this.InjuryDateText = new List<string>();
            this.TrainingRestrictionsText = new List<string>();
            this.RehabTrainingManagementPlanText = new List<string>();
            this.TrainingDateText = new List<string>();
            this.PlanText = new List<string>();
            this.ReturnToPlayDateText = new List<string>();
            this.InjuryOutputStatus = new List<InjuryStatus>();
            this.CurrentRestrictionDateUpdated = new List<DateTime>();
            this.CurrentRestrictionFieldStatus = new List<Dictionary<int, InjuryStatus>>();
            this.CurrentRestrictionFieldStatusTexts = new List<Dictionary<int, string>>();
        }
    }
}

using System;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// What a report is run for: the report layout, the date range, and the people, groups,
    /// assessments, matches and clubs it covers, with how group members and assessments are
    /// chosen.
    /// </summary>
    public class ReportParams
    {
        public int ReportLayoutId { get; set; }
        public string Title { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public int[] PersonIds { get; set; }
        public int[] GroupIds { get; set; }
        public int[] AssessmentIds { get; set; }
        public int[] AssessmentIdsForRowCondition { get; set; }
        public int[] MatchIds { get; set; }
        public int[] ClubIds { get; set; }
        public bool CurrentGroupMembersOnly { get; set; }
        public bool IncludeSubGroups { get; set; }
        public bool IncludeSubGroupMembers { get; set; }
        public AssessmentDefaultShowMode ShowMode { get; set; }
        public string CustomSelections { get; set; }
    }
}

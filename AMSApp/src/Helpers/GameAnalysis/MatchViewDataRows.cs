using System.Collections.Generic;
using DalneTor.GameAnalysis.Metadata;

namespace AMSApp.Helpers.GameAnalysis
{
    /// <summary>
    /// Which team a match view value is for: an index into the match's team ids (home, away), or
    /// both teams together.
    /// </summary>
    public enum TeamSelect
    {
        Both = -1,
        Home = 0,
        Away = 1
    }

    /// <summary>
    /// What a tap on a match view value opens: the events (Trxs) behind that value, and where the
    /// value sits (summary or detail, block, row and team).
    /// </summary>
    public class MatchViewLinkParams
    {
        public string Type { get; set; }
        public int BlockIndex { get; set; }
        public int RowIndex { get; set; }
        public int TeamIndex { get; set; }
        public int MatchId { get; set; }
        public Trx[] Trxs { get; set; }
    }

    /// <summary>
    /// One summary block of a match view: its title and its rows.
    /// </summary>
    public class MatchViewSummaryData
    {
        public string Title { get; set; }
        public List<MatchViewSummaryDataRow> Rows { get; } = new List<MatchViewSummaryDataRow>();
    }

    /// <summary>
    /// One summary row: the formatted value for each team and for both teams.
    /// </summary>
    public class MatchViewSummaryDataRow
    {
        public string Title { get; set; }
        public string TeamAValue { get; set; }
        public string TeamBValue { get; set; }
        public string BothTeamsValue { get; set; }
        public MatchViewLinkParams TeamALinkParams { get; set; }
        public MatchViewLinkParams TeamBLinkParams { get; set; }
        public MatchViewLinkParams BothTeamsLinkParams { get; set; }
    }

    /// <summary>
    /// One detail block of a match view: its title and its rows.
    /// </summary>
    public class MatchViewDetailData
    {
        public string Title { get; set; }
        public List<MatchViewDetailDataRow> Rows { get; } = new List<MatchViewDetailDataRow>();
    }

    /// <summary>
    /// One detail row: each team's value and its text, with the row's scale (MaxValue) and
    /// whether a bigger value is the better one, so the two teams can be drawn against each other.
    /// </summary>
    public class MatchViewDetailDataRow
    {
        public string Title { get; set; }
        public bool BiggerIsBetter { get; set; }
        public double MaxValue { get; set; }
        public double TeamAValue { get; set; }
        public double TeamBValue { get; set; }
        public double BothTeamsValue { get; set; }
        public string TeamAText { get; set; }
        public string TeamBText { get; set; }
        public string BothTeamsText { get; set; }
        public MatchViewLinkParams TeamALinkParams { get; set; }
        public MatchViewLinkParams TeamBLinkParams { get; set; }
        public MatchViewLinkParams BothTeamsLinkParams { get; set; }
    }
}

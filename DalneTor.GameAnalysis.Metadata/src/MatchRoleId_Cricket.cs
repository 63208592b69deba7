namespace DalneTor.GameAnalysis.Metadata
{
    /// <summary>
    /// The role under which a person is listed for a team in a cricket match; lineup comparisons
    /// key entries by (match, team, role) and leave the official entries out.
    /// </summary>
    public enum MatchRoleId_Cricket
    {
        Player = 0,
        Official = 1
    }
}

/*
 * Codes official roles in steps of 100, with Unknown at 28.
 */
namespace DalneTor.GameAnalysis.Metadata
{
    public enum MatchOfficialRoleId
    {
        Unknown = 28,
        OnField = 100,
        FourthUmpire = 200,
        TVUmpire = 300,
        MatchRefreee = 400
    }
}

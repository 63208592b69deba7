namespace DalneTor.GameAnalysis
{
    /// <summary>
    /// This interface allows a '[CC]Scores' class a handy way to extract values
    /// that can help the calling function display better information to the user.
    /// </summary>
    public interface IScoresHelper
    {
         string ScoreText( Scores scores, int teamIndex );
         /// <summary>
         /// A sign of +1 is expected when a score is added and -1 when one is removed.
         /// </summary>
         void ScoreAdded( Scores scores, int teamIndex, int scoreTypeIndex, int sign );
         bool IsMatchPoint( Scores scores, int teamIndex );
         bool IsSetPoint( Scores scores, int teamIndex );
         bool IsGamePoint( Scores scores, int teamIndex );
         bool IsEndGame( Scores scores, int teamIndex );
         bool IsEndSet( Scores scores, int teamIndex );
         /// <summary>
         /// counts is a two-dimensional table of score counts, read for the given team.
         /// </summary>
         int ConvertPointsToQualifierValue( Scores scores, int[,] counts, int teamIndex);
         bool IsTieBreakChangeServer( Scores scores, int teamIndex );
    }   
}

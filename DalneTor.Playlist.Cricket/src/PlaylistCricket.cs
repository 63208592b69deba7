/*
 * Builds relative backslash-separated paths for per-delivery cricket video files. The match folder
 * name comes from the id, then one subfolder for the batting team letter and one for the innings,
 * and the file name joins those parts with the padded over and ball numbers.
 */
using DalneTor.Utilities;
using System.Linq;
using System.Text;

using DalneTor.Utilities;


namespace DalneTor.Playlist.Cricket
{
    public static class PlaylistCricket
    {

        public static string GetVideoFileName(int matchId, bool teamBattingIsTeamA, int inningNumber, short over, byte ball)
        {
            char teamBattingTeamID = teamBattingIsTeamA ? 'A' : 'B';
            StringBuilder sb = new StringBuilder();
            sb.Append(GetMatchVideoFolder(matchId, teamBattingIsTeamA, inningNumber)).Append('\\');
            // For match 42, team A, innings 2, over 5, ball 3 the result is
            // "000042\A\2\000042A200503", with no extension added.
            sb.Append(GetMatchFolderName(matchId)).Append(teamBattingTeamID).Append(inningNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(over.ToString("000", System.Globalization.CultureInfo.InvariantCulture)).Append(ball.ToString("00", System.Globalization.CultureInfo.InvariantCulture));
            return sb.ToString();
        }
        public static string GetMatchVideoFolder(int matchId, bool teamBattingIsTeamA, int inningNumber)
        {
            char teamBattingTeamID = teamBattingIsTeamA ? 'A' : 'B';
            return GetMatchFolderName(matchId) + "\\" + teamBattingTeamID + "\\"  + inningNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetMatchFolderName(int matchId)
        {

            // Ids below one million are zero-padded to six digits, so 42 becomes "000042", while
            // larger ids keep their natural width.
            if (matchId < 1000000)
                return matchId.ToString("000000", System.Globalization.CultureInfo.InvariantCulture);
            else
                return matchId.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

    }
}

/*
 * Plain data record for one cricket transaction within a match, team and inning, plus fields
 * describing its video.
 */
namespace DalneTor.Playlist
{
    public sealed class PlaylistTrxCricket
    {
        public int MatchId;
        public int TeamBattingId;
        public int InningId;
        public int TrxId;
        public int VideoSeqNo = -1;

        public bool VideoExists = true;
        /// <summary>
        /// Defaults to -1, which has every bit set.
        /// </summary>
        public int VideoExistsMask = -1;
        /// <summary>
        /// 255 is the largest byte value and is the default for both counts until they are set.
        /// </summary>
        public const byte VideoClipCountUnknown = 255;
        public const byte VideoAngleCountUnknown = 255;
        public byte VideoClipCount = VideoClipCountUnknown;
        public byte VideoAngleCount = VideoAngleCountUnknown;
    }

}

/*
 * Plain data record tying a match's video sequence number and angle to a file name and millisecond
 * offset.
 */
namespace DalneTor.Playlist
{
    public sealed class PlaylistMatchVideo
    {
        public int MatchId;
        public int VideoSeqNo;
        public int Angle;
        public string FileName;
        public int OffsetMilliseconds;

        public PlaylistMatchVideo() { }
    }
}

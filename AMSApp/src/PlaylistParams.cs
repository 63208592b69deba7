/*
 * Pairs a playlist file name with its raw bytes.
 */
namespace AMSApp
{
    public class PlaylistParams
    {
        public byte[] Bytes { get; set; }

        public string FileName { get; set; }

        public PlaylistParams(string filename, byte[] bytes)
        {
            FileName = filename;
            Bytes = bytes;
        }
    }

}

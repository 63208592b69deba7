/*
 * Maps a given file name to the actual file name used by the implementation.
 */
namespace FenlaNor.AMS.App
{
    public interface IFilenameResolver
    {
        string GetActualFilename(string filename);
    }
}

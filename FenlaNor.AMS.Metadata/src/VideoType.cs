/*
 * Video categories with explicit, non-contiguous values; AllCombined is the only negative one.
 */
namespace FenlaNor.AMS.Metadata;

public enum VideoType
{
    AllCombined = -1,

    Unknown = 28,

    ExerciseLibrary = 100,
    VideoLibrary    = 200,
}

/*
 * Exercise media kinds with explicit values: Thumbnail 0, Image 1, Video 2.
 */
namespace FenlaNor.AMS.App
{
    public enum SCExerciseMediaItemType
    {
        Thumbnail = 0,
        Image = 1,
        Video = 2
    }
}

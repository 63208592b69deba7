/*
 * Value kinds run 0 to 4; None is -1, and Count equals their number, five.
 */
namespace DalneTor.Playlist
{
   public enum PlaylistValueType
   {
      None = -1,
      String = 0,
      Int32 = 1,
      Double = 2,
      Boolean = 3,
      DateTime = 4,
      Count = 5
   }
}

/*
 * Numbers security versions from one, with Max aliasing the newest, V2.
 */
namespace DalneTor.Playlist
{
   enum PlaylistSecurityVersion : int
   {
      V1 = 1,
      V2,
      Max = V2
   }
}
